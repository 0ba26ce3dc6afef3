using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.DataModel;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Classe permettant d'importer un projet dans la base de données
    /// </summary>
    public class ImportProjectInDatabase : INotifyPropertyChanged
    {
        /// <summary>
        /// The curr imported count
        /// </summary>
        private int _currImportedCount;

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [counter changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnCounterChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Gets or sets the curr imported count.
        /// </summary>
        /// <value>
        /// The curr imported count.
        /// </value>
        public int CurrentImportedCount
        {
            get => _currImportedCount;
            set
            {
                if (_currImportedCount != value)
                {
                    _currImportedCount = value;
                    // Raised only when the value actually changes, so adding zero (an empty list)
                    // sends no notification.
                    OnCounterChanged(this, new PropertyChangedEventArgs("currImportedCount"));
                }
            }
        }

        /// <summary>
        /// Saves the project.
        /// </summary>
        /// <param name="inputProject">The input project.</param>
        /// <returns></returns>
        public Projet SaveProject(Projet inputProject)
        {
            // The single-transaction policy must be set before the connection and transaction are
            // opened, so that every write below joins one transaction that is only closed at the
            // end of the method.
            DataAccessTool.TransactionPolicy = DatabaseTransactionPolicy.SingleTransactionAtTheEnd;
            DataAccessTool.dbProject.SetupDbConnectionAndTransaction();
            var dbProject = new Projet();
            try
            {
                int saveProject = -1;
                //1 => Enregistrement du projet
                saveProject = DataAccessTool.CreateProject(inputProject.Name);
                // Running total of saved records. For example, one project, two buildings and
                // three storeys give 1 + 2 + 3 = 6 before any zone is counted.
                CurrentImportedCount += 1;

                //2 => Enregistrement des batiments
                ObservableCollection<Building> listAllBuilding = new ObservableCollection<Building>();
                listAllBuilding = DataAccessTool.CreateListBuilding(inputProject.Buildings, saveProject);
                CurrentImportedCount += listAllBuilding.Count();

                //On réaffecte des nouveaux Id pour les objets reportés dans la BD "sur l'objet à l'intérieur d'un autre objet"
                ObservableCollection<Building> tempBuildings = new ObservableCollection<Building>();
                foreach (var theBuilding in inputProject.Buildings)
                {
                    // Matching is by ElementName, so names must be unique among the buildings.
                    // With duplicate names, Find returns the first match and every copy gets that
                    // one Id.
                    var dbBuilding = listAllBuilding.ToList().Find(b => b.ElementName == theBuilding.ElementName);
                    //puis on créé une copy avec les données IDS mis à jour
                    var tempBuilding = new Building(theBuilding.ElementName, dbBuilding.ElementId)
                    {
                        BuildingStoreys = theBuilding.BuildingStoreys,
                        Spaces = theBuilding.Spaces
                    };

                    tempBuildings.Add(tempBuilding);
                }

                // Replacing the list is what makes the loops below pass database Ids as parent Ids
                // to storeys and zones.
                inputProject.Buildings = tempBuildings;

                foreach (var building in inputProject.Buildings)
                {
                    //3 => Enregistrement des étages des batiments
                    ObservableCollection<BuildingStorey> listAllBuildingStorey =
                        new ObservableCollection<BuildingStorey>();

                    listAllBuildingStorey =
                        DataAccessTool.CreateListBuildingStorey(building.BuildingStoreys, building.ElementId);

                    CurrentImportedCount += listAllBuildingStorey.Count();

                    //On réaffecte des nouveaux Id pour les objets reportés dans la BD "sur l'objet à l'intérieur d'un autre objet"
                    ObservableCollection<BuildingStorey> tempBuildingStoreys = new ObservableCollection<BuildingStorey>();
                    foreach (var theBuildingStrorey in building.BuildingStoreys)
                    {
                        // As for buildings, storey names must be unique within one building for
                        // the Id lookup by name.
                        var dbBuildingStorey = listAllBuildingStorey.ToList().Find(bs => bs.ElementName == theBuildingStrorey.ElementName);
                        //puis on créé une copy avec les données IDS mis à jour
                        var tempBuildingStorey = new BuildingStorey(theBuildingStrorey.ElementName, dbBuildingStorey.ElementId)
                        {
                            Spaces = theBuildingStrorey.Spaces
                        };

                        tempBuildingStoreys.Add(tempBuildingStorey);
                    }

                    // Must happen before the zone loop, which uses buildingStorey.ElementId as the
                    // parent Id of each zone.
                    building.BuildingStoreys = tempBuildingStoreys;

                    foreach(var buildingStorey in building.BuildingStoreys)
                    {
                        //4 => Enregistrement des zones des étages de batiments
                        ObservableCollection<Space> listAllSpace =
                            new ObservableCollection<Space>();

                        listAllSpace =
                            DataAccessTool.CreateListSpace(buildingStorey.Spaces, buildingStorey.ElementId);

                        CurrentImportedCount += listAllSpace.Count();

                        //On réaffecte des nouveaux Id pour les objets reportés dans la BD "sur l'objet à l'intérieur d'un autre objet"
                        ObservableCollection<Space> tempBuildingStoreySpaces = new ObservableCollection<Space>();
                        foreach (var theSpace in buildingStorey.Spaces)
                        {
                            var dbSpace = listAllSpace.ToList().Find(s => s.ElementName == theSpace.ElementName);
                            //puis on créé une copy avec les données IDS mis à jour
                            var tempSpace = new Space(theSpace.ElementName, dbSpace.ElementId)
                            {
                                FlowControllers = theSpace.FlowControllers
                            };

                            tempBuildingStoreySpaces.Add(tempSpace);
                        }

                        // After this reassignment, space.ElementId is the database Id under which
                        // the controllers below are stored.
                        buildingStorey.Spaces = tempBuildingStoreySpaces;

                        foreach (var space in buildingStorey.Spaces)
                        {
                            //5 => Enregistrement des contrôleurs des zones de batiments
                            foreach (var theFlowController in space.FlowControllers)
                            {
                                DataAccessTool.ImportFlowController(theFlowController, space.ElementId);
                                // Controllers are saved one at a time, so the count grows by one
                                // for each.
                                CurrentImportedCount += 1;
                            }
                        }
                    }
                    //3 => Enregistrement des zones des batiments
                    ObservableCollection<Space> listAllSpace2 =
                     new ObservableCollection<Space>();

                    // Zones attached directly to the building are saved after all of its storeys,
                    // with the building's database Id as parent.
                    listAllSpace2 =
                        DataAccessTool.CreateListSpace(building.Spaces, building.ElementId);

                    CurrentImportedCount += listAllSpace2.Count();

                    //On réaffecte des nouveaux Id pour les objets reportés dans la BD "sur l'objet à l'intérieur d'un autre objet"
                    ObservableCollection<Space> tempBuildingSpaces = new ObservableCollection<Space>();
                    foreach (var theSpace in building.Spaces)
                    {
                        var dbSpace = listAllSpace2.ToList().Find(s => s.ElementName == theSpace.ElementName);
                        //puis on créé une copy avec les données IDS mis à jour
                        var tempSpace = new Space(theSpace.ElementName, dbSpace.ElementId)
                        {
                            FlowControllers = theSpace.FlowControllers
                        };

                        tempBuildingSpaces.Add(tempSpace);
                    }

                    // The same Id reassignment as for storey zones, so these controllers are also
                    // stored under the database zone Ids.
                    building.Spaces = tempBuildingSpaces;

                    foreach (var space in building.Spaces)
                    {
                        //4 => Enregistrement des contrôleurs des zones de batiments
                        foreach (var theFlowController in space.FlowControllers)
                        {
                            DataAccessTool.ImportFlowController(theFlowController, space.ElementId);
                            CurrentImportedCount += 1;
                        }
                    }
                }
                // The project is re-read from the database with the new Id, so the caller gets the
                // stored configuration, not the input objects.
                dbProject = DataAccessTool.GetProjectFullConfiguration(saveProject);

            }
            catch (System.Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            // These two steps run after the try/catch on success and on failure alike, because the
            // catch swallows the exception. The write policy goes back to one transaction per
            // write for callers outside the import.
            DataAccessTool.TransactionPolicy = DatabaseTransactionPolicy.OneTransactionForEachWrite;
            DataAccessTool.dbProject.CloseDbConnectionAndTransaction();
            // On failure this is the empty Projet created above, not a partial configuration.
            return dbProject;
        }

        /// <summary>
        /// Finds all peripheral in project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="peripherals">The peripherals.</param>
        public void FindAllPeripheralInProject(Projet project, out System.Collections.Generic.List<Peripheral> peripherals)
        {
            // The list is created before the try, so the caller always gets a list. If a read
            // fails, it holds the peripherals gathered up to that point.
            peripherals = new System.Collections.Generic.List<Peripheral>();

            try
            {
                // Boucle pour tous les batiments
                foreach (var building in project.Buildings)
                {
                    // Boucle pour tous les étages des batiments
                    foreach (var buildingStorey in building.BuildingStoreys)
                    {
                        // Boucle pour toutes les zones des étages des batiments
                        foreach (var space in buildingStorey.Spaces)
                        {
                            // Boucle pour tous les contrôleurs des zones des étages des batiments
                            foreach (var flowController in space.FlowControllers)
                            {
                                // On recupère tous les peripheriques présents dans le contrôleur
                                foreach (Peripheral item in DataAccessTool.GetPeripherals(flowController.ElementId))
                                {
                                    // Peripherals from storey zones come first, then those from
                                    // zones attached directly to the building, for each building
                                    // in turn.
                                    peripherals.Add(item);
                                }
                            }
                        }
                    }

                    // Boucle pour toutes les zones des batiments
                    foreach (var space in building.Spaces)
                    {
                        // Boucle pour tous les contrôleurs des zones des batiments
                        foreach (var flowController in space.FlowControllers)
                        {
                            // On recupère tous les peripheriques présents dans le contrôleur
                            foreach (Peripheral item in DataAccessTool.GetPeripherals(flowController.ElementId))
                            {
                                peripherals.Add(item);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Finds all virtual keycard in project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="listAllVirtualKeycard">The list all virtual keycard.</param>
        public void FindAllVirtualKeycardInProject(Projet project, out System.Collections.Generic.List<VitualKeycard> listAllVirtualKeycard)
        {
            // Created before the try, so the out value is set even when a read fails.
            listAllVirtualKeycard = new System.Collections.Generic.List<VitualKeycard>();
            try
            {
                AProject.VitualKeycard resultVirtualKeycard = default(AProject.VitualKeycard);
                //Boucle pour tous les batiments
                foreach (var building in project.Buildings)
                {
                    // Boucle pour tous les étages des batiments
                    foreach (var buildingStorey in building.BuildingStoreys)
                    {
                        // Boucle pour toutes les zones des étages des batiments
                        foreach (var space in buildingStorey.Spaces)
                        {
                            // Boucle pour tous les contrôleurs des zones des étages des batiments
                            foreach (var flowController in space.FlowControllers)
                            {
                                resultVirtualKeycard = DataAccessTool.GetVirtualKeycardByFlowControllerId(flowController.ElementId);
                                // One entry per controller, whatever the lookup returns, so the
                                // list follows the controller traversal order: storey zones first,
                                // then building zones.
                                listAllVirtualKeycard.Add(resultVirtualKeycard);
                            }
                        }
                    }

                    // Boucle pour toutes les zones des batiments
                    foreach (var space in building.Spaces)
                    {
                        // Boucle pour tous les contrôleurs des zones des batiments
                        foreach (var flowController in space.FlowControllers)
                        {
                            resultVirtualKeycard = DataAccessTool.GetVirtualKeycardByFlowControllerId(flowController.ElementId);
                            listAllVirtualKeycard.Add(resultVirtualKeycard);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
