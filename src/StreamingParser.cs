using Product_Configuration_Tool.DataModel;
using System;
using System.Xml;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// StreamingParser
    /// </summary>
    class StreamingParser
    {
        private readonly string _fileName;
        private readonly ImportSpaceDelegate _importSpaceMethod;
        private XmlReader _reader;
        private bool insideStorey = false;

        private Building currentBuilding;
        private BuildingStorey currentStorey;

        public int totalCount { get; private set; } = 0;


        public string SoftVersion { get; private set; } = "";
        public string Language { get; private set; } = "";

        private Projet _project = new Projet();

        public string ProjectName = "";

        private PrintingStopWatch streamingParserStopWatch = new PrintingStopWatch("Streaming XML parser");

        public StreamingParser(string fileName, ImportSpaceDelegate importSpaceMethod)
        {
            _fileName = fileName;
            _importSpaceMethod = importSpaceMethod ??
                    throw new ArgumentNullException("importSpaceMethod");
            // The reader is created here and is disposed once parsing ends or the initial read fails.
            _reader = XmlReader.Create(_fileName);
            // Consumes the document up to and including the Project start tag, so ParseProjectFile
            // continues from the project's children. If no Project tag exists, the reader reaches
            // the end and parsing returns an empty project.
            try
            {
                GetProjectAttributes();
            }
            catch
            {
                _reader.Dispose();
                throw;
            }
        }


        /// <summary>
        /// Reads the XML file until it finds the project tag and gets the project name, software version and language.
        /// </summary>
        private void GetProjectAttributes()
        {
            while (_reader.Read())
            {
                if (_reader.NodeType == XmlNodeType.Element && _reader.Name == "Project")
                {
                    // The Project element counts as one element in totalCount, alongside
                    // buildings, storeys, spaces and flow controllers.
                    totalCount++;
                    // GetAttribute returns null when the attribute is absent, replacing the empty
                    // defaults.
                    ProjectName = _reader.GetAttribute("Name");
                    SoftVersion = _reader.GetAttribute("SoftVersion");
                    Language = _reader.GetAttribute("Language");

                    Console.WriteLine("ProjectName = {0}", ProjectName);
                    Console.WriteLine("SoftVersion = {0}", SoftVersion);
                    Console.WriteLine("Language    = {0}", Language);
                    return;
                }
            }
        }


        /// <summary>
        /// Parses the project file.
        /// </summary>
        /// <returns>A fully loaded Projet object.</returns>
        public Projet ParseProjectFile()
        {
            _project.Name = ProjectName;

            streamingParserStopWatch.Start();

            DebugHelper.PrintMemory("Memory before starting the streaming parser");

            // Replaces any buildings list, so each call starts from an empty collection; the
            // reader is forward-only, so a second call finds nothing left to read.
            _project.Buildings = new System.Collections.ObjectModel.ObservableCollection<Building>();

            try
            {
                while (_reader.Read())
                {
                    if (_reader.NodeType == XmlNodeType.Element)
                    {
                        processOpeningTag();
                    }
                    else if (_reader.NodeType == XmlNodeType.EndElement)
                    {
                        processClosingTag();
                    }
                }
            }
            finally
            {
                _reader.Dispose();
            }

            streamingParserStopWatch.printTotal("At the end of ParseProjectFile");

            streamingParserStopWatch.Stop();

            return _project;
        }



        /// <summary>
        /// Handles the different cases of Opening Tags
        /// </summary>
        private void processOpeningTag()
        {
            string tagName = _reader.Name;

            if (tagName == "Space")
            {
                // Spaces are loaded whole here, so FlowController tags inside a Space never reach
                // the branch below; that branch counts only FlowControllers read outside any
                // Space.
                ProcessSpaceTag(insideStorey, streamingParserStopWatch, currentBuilding, currentStorey);
                totalCount++;
                return;
            }
            if (tagName == "BuildingStorey")
            {
                insideStorey = true;
                string buildingStoreyName = _reader.GetAttribute("Name");
                currentStorey = new BuildingStorey(buildingStoreyName);
                totalCount++;
                return;
            }
            if (tagName == "Building")
            {
                string buildingName = _reader.GetAttribute("Name");
                currentBuilding = new Building(buildingName);
                totalCount++;
                return;
            }
            if (tagName == "FlowController")
            {
                totalCount++;
                return;
            }
        }

        /// <summary>
        /// Handles the cases of closing Tags
        /// </summary>
        private void processClosingTag()
        {
            string tagName = _reader.Name;

            if (tagName == "BuildingStorey")
            {
                insideStorey = false;
                // Assumes a Building tag has already opened; a storey before any building leaves
                // currentBuilding null and throws.
                currentBuilding.AddBuildingStorey(currentStorey);
                return;
            }
            if (tagName == "Building")
            {
                // A building is added only when its closing tag is seen; a file cut off
                // mid-building drops that building.
                _project.Buildings.Add(currentBuilding);
                return;
            }
        }

        /// <summary>
        /// Processes the Space Tag.
        /// </summary>
        private void ProcessSpaceTag(bool insideStorey, PrintingStopWatch streamingParserStopWatch, Building currentBuilding, BuildingStorey currentStorey)
        {
            XmlNode spaceNode = LoadTag();
            totalCount += CountFlowControllers(spaceNode);
            Space space = ImportSpaceNode(spaceNode, insideStorey);
            if (insideStorey)
            {
                currentStorey.AddSpace(space);
                return;
            }
            currentBuilding.AddSpace(space);
        }


        /// <summary>
        /// Parses the current tag and returns it as a node.
        /// </summary>
        /// <returns>The current tag</returns>
        private XmlNode LoadTag()
        {
            XmlDocument xmlDocument = new XmlDocument();
            // ReadSubtree positions the outer reader on the Space end tag once disposed, so the
            // main Read loop resumes after the space and never sees its inner elements or its
            // closing tag.
            using (XmlReader subtree = _reader.ReadSubtree())     // Magnificient machine, it is possible to create an XmlReader on an XmlReader by calling ReadSubtree
            {
                xmlDocument.Load(subtree);
            }
            return xmlDocument.DocumentElement;
        }
        

        /// <summary>
        /// Returns the number of flow controllers present in the current Space tag.
        /// </summary>
        private int CountFlowControllers(XmlNode spaceNode)
        {
            // Counts the children of the Space node's first child only; a Space with no child
            // nodes counts zero, and text or comment nodes under that child are counted as flow
            // controllers too.
            return spaceNode.HasChildNodes ? spaceNode.ChildNodes[0].ChildNodes.Count : 0;
        }


        /// <summary>
        /// Imports the space to PCT.
        /// </summary>
        /// <param name="spaceNode">The space node.</param>
        /// <param name="insideStorey">Boolean determining if it's inside a building storey.</param>
        private Space ImportSpaceNode(XmlNode spaceNode, bool insideStorey)
        {
            // A space directly under a building, outside any storey, is marked pertinent; one
            // inside a storey is not.
            bool pertinentSpace = !insideStorey;                // Space is pertinentSpace if it is not inside a building storey 
            return _importSpaceMethod(spaceNode, pertinentSpace);
        }





        void PrintExitTag(string tagName)
        {
            Console.WriteLine("End of {0}", tagName);
        }

    }
}
