/*
 * Reads and writes the SQLite project file: projects, a tree of typed element containers
 * (buildings, storeys, spaces and other kinds linked through Parent_Id), flow controllers attached
 * to containers, and the peripheral elements under a controller. The constructor sets the
 * inherited connectionUrl to Project.db under the system directory. Most methods build one SQL
 * statement and pass it to the inherited CommandDataTable, CommandInsert or CommandParametrized
 * helpers. Container kinds are resolved by joining ContainerType on its Name, so queries compare
 * against the text of the ContainerType enum. Cascading deletion, subtree duplication and suffix
 * numbering walk the hierarchy by recursing on GetElementContainerList, issuing one query per
 * visited node.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows;
using Product_Configuration_Tool.DataModel;
using System.Reflection;

namespace Product_Configuration_Tool
{
	public partial class ProjectDatabase : GenericDatabase
    {
        /// <summary>
        /// The path is built once per instance from SystemDirPath and the file name Project.db, and
        /// it is stored in the inherited connectionUrl field.
        /// </summary>
        public ProjectDatabase()
		{
			// Path vers la dB a externaliser.
			connectionUrl = ApplicationSettings.SystemDirPath + @"\Project.db";
        }
		#region Gestion des projets
		/// <summary>
		/// With no name, returns every Project row. With a name, returns only projects whose name
		/// contains it anywhere. For example, "lab" matches "Main lab" and "Labs 2", since SQLite
		/// LIKE ignores ASCII case by default.
		/// </summary>
		public DataTable GetProjectList(string name = null)
		{

			DataTable mDt = null;
			string request ="SELECT * FROM Project";
            if (name != null)
            {
                // Single quotes are doubled so that a name such as "O'Neil" still closes the SQL
                // string literal correctly.
                request += " WHERE name LIKE '%" + name.Replace("'", "''") + "%'";
            }
            // The ORDER BY is appended after the optional filter, so both paths return rows in
            // ascending name order.
            request += " ORDER BY name ASC";


            mDt = CommandDataTable(request);

			return mDt;
		}

		/// <summary>
		/// The integer id is written straight into the query text. The table has zero rows when no
		/// project has that id.
		/// </summary>
		public DataTable GetProject(int projectId)
		{
			DataTable mDt = null;
			string request = "SELECT * FROM Project WHERE Project_ID =" + projectId;
			mDt = CommandDataTable(request);

			return mDt;
		}

		/// <summary>
		/// A new project records the current application language and this assembly's version, and
		/// its creation and update dates start out equal.
		/// </summary>
		public int CreateProject(string name)
		{
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();

			DateTime currentDate = DateTime.Now;
			string request = "INSERT INTO Project(Name, CreationDate, UpdateDate, Lang, Version) VALUES(@Name, @CreationDate, @UpdateDate, @Lang, @Version)";
			SQLiteParameter vparamName = new SQLiteParameter("@Name") { Value = name };
			SQLiteParameter vparamCreationDate = new SQLiteParameter("@CreationDate") { Value = currentDate };
			SQLiteParameter vparamUpdateDate = new SQLiteParameter("@UpdateDate") { Value = currentDate };
			SQLiteParameter vparamLang = new SQLiteParameter("@Lang") { Value = Translator.applicationLanguage };
			SQLiteParameter vparamVersion = new SQLiteParameter("@Version") { Value = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() };
			parameters.Add(vparamName);
			parameters.Add(vparamCreationDate);
			parameters.Add(vparamUpdateDate);
			parameters.Add(vparamLang);
			parameters.Add(vparamVersion);

			// The int comes from CommandInsert. DuplicateElementContainer treats that same value
			// as the new row's id.
			return CommandInsert(request, parameters);
		}

		/// <summary>
		/// A null name is stored as "Project". UpdateDate is refreshed on every call, while
		/// CreationDate, Lang and Version are left unchanged.
		/// </summary>
		public void UpdateProject(int projectId, string name)
		{
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();

			DateTime currentDate = DateTime.Now;
			string request = "UPDATE Project SET Name=@Name, UpdateDate=@UpdateDate WHERE Project_ID=@ProjectID";
			SQLiteParameter vparamName = new SQLiteParameter("@Name") { Value = (name == null) ? "Project" : name };
			SQLiteParameter vparamUpdateDate = new SQLiteParameter("@UpdateDate") { Value = currentDate };
			SQLiteParameter vparamProjectId = new SQLiteParameter("@ProjectID") { Value = projectId};
			parameters.Add(vparamName);
			parameters.Add(vparamUpdateDate);
			parameters.Add(vparamProjectId);

			CommandParametrized(request, parameters);
		}

		/// <summary>
		/// Removes only the Project row with this id. This statement touches no container or
		/// controller rows.
		/// </summary>
		public void DeleteProject(int projectId)
		{
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();
			List<int> childIds = new List<int>();
			string request = "DELETE FROM Project WHERE Project_id=@ProjectId";
			SQLiteParameter vparamProjectId = new SQLiteParameter("@ProjectId") { Value = projectId };
			parameters.Add(vparamProjectId);

			CommandParametrized(request, parameters);
		}

        /// <summary>
        /// Lists projects whose name starts with prefix, so "Project" matches "Project 3". A null
        /// prefix becomes an empty string in the concatenation, which gives LIKE '%' and matches
        /// every project.
        /// </summary>
        public DataTable GetProjectListDefaultName(string prefix)
        {
            DataTable mDt = null;
            string request = "SELECT * FROM Project WHERE Name LIKE '" + prefix?.Replace("'", "''") + "%'";

            mDt = CommandDataTable(request);

            return mDt;
        }

		/// <summary>
		/// Sets only UpdateDate to the current time and leaves the name and all other columns as
		/// they are.
		/// </summary>
		public void UpdateDateInProjet(int projectId)
		{
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();

			DateTime currentDate = DateTime.Now;
			string request = "UPDATE Project SET UpdateDate=@UpdateDate WHERE Project_ID=@ProjectId";
			SQLiteParameter vparamUpdateDate = new SQLiteParameter("@UpdateDate") { Value = currentDate };
			SQLiteParameter vparamProjectId = new SQLiteParameter("@ProjectId") { Value = projectId };
			parameters.Add(vparamUpdateDate);
			parameters.Add(vparamProjectId);

			CommandParametrized(request, parameters);
		}

        /// <summary>
        /// Inserts a single new Project row under a free name chosen by GetDuplicateProjectName.
        /// Lang and Version are copied from the given project rather than taken from the current
        /// language and assembly, so the copy keeps the source's values.
        /// </summary>
        public int DuplicateProject(Projet project)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

			string newName = GetDuplicateProjectName(project.Name);

			DateTime currentDate = DateTime.Now;
            string request = "INSERT INTO Project(Name, CreationDate, UpdateDate, Lang, Version) VALUES(@Name, @CreationDate, @UpdateDate, @Lang, @Version)";
            SQLiteParameter vparamName = new SQLiteParameter("@Name") { Value = (newName == null) ? "Project" : newName };
            SQLiteParameter vparamCreationDate = new SQLiteParameter("@CreationDate") { Value = currentDate };
            SQLiteParameter vparamUpdateDate = new SQLiteParameter("@UpdateDate") { Value = currentDate };
            SQLiteParameter vparamLang = new SQLiteParameter("@Lang") { Value = project.Lang };
            SQLiteParameter vparamVersion = new SQLiteParameter("@Version") { Value = project.Version };
            parameters.Add(vparamName);
            parameters.Add(vparamCreationDate);
            parameters.Add(vparamUpdateDate);
            parameters.Add(vparamLang);
            parameters.Add(vparamVersion);

            return CommandInsert(request, parameters);
        }

		/// <summary>
		/// Tries the suffixes " (1)", " (2)" and so on until a candidate name is unused, trimming
		/// the base so the result fits in 18 characters. projectName must not be null, because its
		/// Length is read. For example, "Office" becomes "Office (1)". A 27-character name becomes
		/// its first 14 characters plus " (1)".
		/// </summary>
		public string GetDuplicateProjectName(string projectName)
		{
			string newName = "";

			int index = 0;
			bool doLoop = true;

			while (doLoop)
			{
				index++;
				string suffix = " (" + index + ")";
				// 18 is the total length budget. As the index grows, the suffix gets longer and
				// the kept part of the base shrinks: 14 characters for indexes 1–9, and 13 for
				// indexes 10–99.
				int nameMaxSize = 18 - suffix.Length;
				// Names shorter than the budget are kept whole, because Substring throws when
				// asked for more characters than the string has.
				if (nameMaxSize > projectName.Length)
				{
					nameMaxSize = projectName.Length;
				}
				newName = projectName.Substring(0, nameMaxSize) + suffix;

				// This is an exact-match lookup. The loop stops at the first candidate that no
				// existing row uses.
				string request = "SELECT * FROM Project WHERE Name =\'" + newName.Replace("'", "''") + "\'";
				DataTable dt = CommandDataTable(request);
				doLoop = dt.Rows.Count > 0;
			}
			return newName;
		}

		/// <summary>
		/// Uses an exact comparison rather than LIKE, so "Lab" does not match "Lab 2". A null name
		/// turns into Name = '' in the query.
		/// </summary>
		public bool IsProjectAlreadyExisting(string projectName)
		{
			string request = "SELECT * FROM Project WHERE Name =\'" + projectName?.Replace("'", "''") + "\'";
			DataTable dt = CommandDataTable(request);
			return dt.Rows.Count > 0;
		}

		#endregion Gestion des projets

		#region Gestion d'HBT

		/// <summary>
		/// Buildings are selected by their Project_ID column. Storeys and spaces below them are
		/// found through Parent_Id instead.
		/// </summary>
		public DataTable GetBuildingList(int projectId)
		{
			DataTable mDt = null;
			string request = "SELECT ec.* FROM ElementContainer ec \r\n" +
								"INNER JOIN ContainerType ct ON ec.ContainerType_Id = ct.ContainerType_Id\r\n" +
								"WHERE ct.Name = \'" + ContainerType.Building + "\'" +
								" AND ec.Project_ID =" + projectId;
			mDt = CommandDataTable(request);

			return mDt;
		}

		/// <summary>
		/// The INSERT ... SELECT takes ContainerType_Id from the ContainerType row named after
		/// ContainerType.Building. If no such row exists, the SELECT yields nothing and no row is
		/// inserted. A null name is stored as "Project".
		/// </summary>
		public int CreateBuilding(string name, int projectId)
		{
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();

			// Semi paramétré car nous n'avons pas la taille du name
			string request = "INSERT INTO ElementContainer(Name, Project_ID, ContainerType_Id) \r\n" +
							"SELECT @Name, @Project_ID, ct.ContainerType_Id FROM ContainerType ct WHERE ct.Name = \'" + ContainerType.Building + "\'";

			SQLiteParameter vparamName = new SQLiteParameter("@Name") { Value = (name == null) ? "Project" : name };
			SQLiteParameter vparamProjectId = new SQLiteParameter("@Project_ID") { Value = projectId };
			parameters.Add(vparamName);
			parameters.Add(vparamProjectId);

			return CommandInsert(request, parameters);
		}

		/// <summary>
		/// The WHERE clause matches on the container id alone, so the update applies to any
		/// ElementContainer row, whatever its type.
		/// </summary>
		public void UpdateBuilding(int buildingId, string name, int projectId)
		{
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();

			string request = "UPDATE ElementContainer SET Name=@Name, Project_ID=@Project_ID WHERE ElementContainer_Id=@Building_Id";
			SQLiteParameter vparamName = new SQLiteParameter("@Name") { Value = name };
			SQLiteParameter vparamProjectId = new SQLiteParameter("@Project_ID") { Value = projectId };
			SQLiteParameter vparamBuildingId = new SQLiteParameter("@Building_Id") { Value = buildingId };
			parameters.Add(vparamName);
			parameters.Add(vparamProjectId);
			parameters.Add(vparamBuildingId);

			CommandParametrized(request, parameters);
		}

		#endregion Gestion d'HBT
		#region Gestion des étages

		/// <summary>
		/// Returns storeys whose Parent_Id is the building id. DISTINCT collapses duplicate rows
		/// the join could produce.
		/// </summary>
		public DataTable GetBuildingStoreyList(int buildingId)
		{
			DataTable mDt = null;
			string request = "SELECT DISTINCT ec.* FROM ElementContainer ec\r\n" +
								"INNER JOIN ContainerType ct ON ec.ContainerType_Id = ct.ContainerType_Id\r\n" +
								"WHERE ct.Name = \'" + ContainerType.BuildingStorey + "\'" +
								" AND ec.Parent_Id =" + buildingId;

			mDt = CommandDataTable(request);
			
			return mDt;
		}

		#endregion Gestion des étages
		#region Gestion des espaces

		/// <summary>
		/// Unlike GetSpaceList, this matches spaces by their Project_ID column. Only space rows
		/// that carry a project id are found.
		/// </summary>
		public DataTable GetProjectSpaceList(int projectId)
		{
			DataTable mDt = null;
			string request = "SELECT ec.* FROM ElementContainer ec \r\n" +
								"INNER JOIN ContainerType ct ON ec.ContainerType_Id = ct.ContainerType_Id \r\n" +
								"WHERE ct.Name = \'" + ContainerType.Space + "\'" +
								" AND ec.Project_ID =" + projectId;
			mDt = CommandDataTable(request);

			return mDt;
		}

		/// <summary>
		/// Returns only the direct Space children of any container, matched on Parent_Id. Spaces
		/// further down the tree are not included.
		/// </summary>
		public DataTable GetSpaceList(int parentId)
		{
			DataTable mDt = null;
			string request = "SELECT DISTINCT ec.* FROM ElementContainer ec\r\n" +
								"INNER JOIN ContainerType ct ON ec.ContainerType_Id = ct.ContainerType_Id\r\n" +
								"WHERE ct.Name = \'" + ContainerType.Space + "\'" +
								" AND ec.Parent_Id =" + parentId;

			mDt = CommandDataTable(request);
			
			return mDt;
		}

		/// <summary>
		/// Fixes the type to Space. The prefix and project matching rules are those of
		/// GetElementContainerListUnderProjectByPrefix.
		/// </summary>
		public DataTable GetSpaceListUnderProjectByPrefix(string prefix, int projectId)
		{
			return GetElementContainerListUnderProjectByPrefix(ContainerType.Space, prefix, projectId);
		}

		/// <summary>
		/// Returns a row only when the id belongs to a Space. An id of another container type gives
		/// an empty table.
		/// </summary>
		public DataTable GetSpace(int spaceId)
		{
			DataTable mDt = null;
			string request = "SELECT ec.* FROM ElementContainer ec\r\n" +
								"INNER JOIN ContainerType ct ON ec.ContainerType_Id = ct.ContainerType_Id\r\n" +
								"WHERE ct.Name = \'" + ContainerType.Space + "\'" +
								" AND ec.ElementContainer_id=" + spaceId;
			mDt = CommandDataTable(request);

			return mDt;
		}

		#endregion Gestion des espaces
		#region Gestion des controlleurs

		#region Création
		/// <summary>
		/// Stores the value passed as spaceId in ElementContainer_Id, exactly as given.
		/// CreationDate, UpdateDate, PlatformType and SoftwareVersion are not written by this
		/// insert.
		/// </summary>
		public int CreateFlowController(string name, int spaceId, string note, string timeZone)
		{
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();

			string request = "INSERT INTO FlowController(Name, ElementContainer_Id, Note, TimeZone) \r\n" +
							"VALUES(@Name, @Parent_ID, @Note, @TimeZone)";

			SQLiteParameter vparamName = new SQLiteParameter("@Name") { Value = name };
			SQLiteParameter vparamParentId = new SQLiteParameter("@Parent_ID") { Value = spaceId };
			SQLiteParameter vparamTimeZone = new SQLiteParameter("@TimeZone") { Value = timeZone };
			SQLiteParameter vparamNote = new SQLiteParameter("@Note") { Value = note };
			parameters.Add(vparamName);
			parameters.Add(vparamParentId);
			parameters.Add(vparamNote);
			parameters.Add(vparamTimeZone);

			return CommandInsert(request, parameters);
		}
		#endregion Création

		#region Listing
		/// <summary>
		/// Looks up a single controller by its primary key. The table is empty if no controller has
		/// that id.
		/// </summary>
		public DataTable GetFlowController(int flowControllerId)
		{
			DataTable mDt = null;
			string request = "SELECT * FROM FlowController WHERE FlowController_Id =" + flowControllerId;
			mDt = CommandDataTable(request);

			return mDt;
		}

		/// <summary>
		/// The two joins restrict results to controllers whose container is a Space with this id. A
		/// controller attached to a non-Space container is not returned.
		/// </summary>
		public DataTable GetFlowControllerList(int spaceId)
		{
			DataTable mDt = null;
			string request = "SELECT DISTINCT fwctl.* FROM FlowController fwctl\r\n" +
								"INNER JOIN ElementContainer ec on ec.ElementContainer_Id = fwctl.ElementContainer_Id\r\n" +
								"INNER JOIN ContainerType ct ON ec.ContainerType_Id = ct.ContainerType_Id\r\n" +
								"WHERE ct.Name = \'" + ContainerType.Space + "\'" +
								" AND ec.ElementContainer_Id =" + spaceId;
			mDt = CommandDataTable(request);

			return mDt;
		}

		#endregion Listing

		#region Mise à jour

		// Mettre à jour les modifications utilisateurs
		public void UpdateFlowController(int flowControllerId, string name, string note, int parentId)
		{
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();

			// ElementContainer_Id is bound through the parameter named @RoomController_Id, which
			// carries parentId, so this call can move the controller to another container. Dates
			// and upload metadata are left unchanged.
			string request = "UPDATE FlowController SET Name=@Name, Note=@Note, ElementContainer_Id=@RoomController_Id WHERE FlowController_Id=@FlowController_Id";
			SQLiteParameter vparamName = new SQLiteParameter("@Name") { Value = name };
			SQLiteParameter vparamFlowControllerId = new SQLiteParameter("@FlowController_Id") { Value = flowControllerId };
			SQLiteParameter vparamParentId = new SQLiteParameter("@RoomController_Id") { Value = parentId };
			SQLiteParameter vparamNote = new SQLiteParameter("@Note") { Value = note };
			// SQLite binds parameters by name, so the order in which they are added to the list
			// does not have to follow the SQL text.
			parameters.Add(vparamName);
			parameters.Add(vparamFlowControllerId);
			parameters.Add(vparamParentId);
			parameters.Add(vparamNote);

			CommandParametrized(request, parameters);
		}

		// Mettre à jour après un upload
		public void UpdateFlowController(int flowControllerId, string note, DateTime creationDate, DateTime updateDate, string platformType, string softwareVersion, string timeZone)
		{
			// Overwrites both CreationDate and UpdateDate with the caller's values, together with
			// note, platform type, software version and time zone. Name and the parent container
			// stay as they are.
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();

			string request = "UPDATE FlowController SET Note=@Note, CreationDate=@CreationDate, UpdateDate=@UpdateDate, PlatformType=@PlatformType, SoftwareVersion=@SoftwareVersion, TimeZone=@TimeZone WHERE FlowController_Id=@FlowController_Id";
			SQLiteParameter vparamFlowControllerId = new SQLiteParameter("@FlowController_Id") { Value = flowControllerId };
			SQLiteParameter vparamCreationDate = new SQLiteParameter("@CreationDate") { Value = creationDate };
			SQLiteParameter vparamUpdateDate = new SQLiteParameter("@UpdateDate") { Value = updateDate };
			SQLiteParameter vparamNote = new SQLiteParameter("@Note") { Value = note };
			SQLiteParameter vparamPlatformType = new SQLiteParameter("@PlatformType") { Value = platformType };
			SQLiteParameter vparamSoftwareVersion = new SQLiteParameter("@SoftwareVersion") { Value = softwareVersion };
			SQLiteParameter vparamTimeZone = new SQLiteParameter("@TimeZone") { Value = timeZone };
			parameters.Add(vparamFlowControllerId);
			parameters.Add(vparamCreationDate);
			parameters.Add(vparamUpdateDate);
			parameters.Add(vparamNote);
			parameters.Add(vparamPlatformType);
			parameters.Add(vparamSoftwareVersion);
			parameters.Add(vparamTimeZone);

			CommandParametrized(request, parameters);
		}

		/// <summary>
		/// Differs from the previous overload by writing Name instead of CreationDate, so the
		/// stored creation date is preserved. The parent container is still not changed.
		/// </summary>
		public void UpdateFlowController(int flowControllerId, string name, string note, DateTime updateDate, string platformType, string softwareVersion, string timeZone)
		{
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();

			string request = "UPDATE FlowController SET Note=@Note, Name=@Name, UpdateDate=@UpdateDate, PlatformType=@PlatformType, SoftwareVersion=@SoftwareVersion, TimeZone=@TimeZone WHERE FlowController_Id=@FlowController_Id";
			SQLiteParameter vparamFlowControllerId = new SQLiteParameter("@FlowController_Id") { Value = flowControllerId };
			SQLiteParameter vparamName = new SQLiteParameter("@Name") { Value = name };
			SQLiteParameter vparamUpdateDate = new SQLiteParameter("@UpdateDate") { Value = updateDate };
			SQLiteParameter vparamNote = new SQLiteParameter("@Note") { Value = note };
			SQLiteParameter vparamPlatformType = new SQLiteParameter("@PlatformType") { Value = platformType };
			SQLiteParameter vparamSoftwareVersion = new SQLiteParameter("@SoftwareVersion") { Value = softwareVersion };
			SQLiteParameter vparamTimeZone = new SQLiteParameter("@TimeZone") { Value = timeZone };
			parameters.Add(vparamFlowControllerId);
			parameters.Add(vparamName);
			parameters.Add(vparamUpdateDate);
			parameters.Add(vparamNote);
			parameters.Add(vparamPlatformType);
			parameters.Add(vparamSoftwareVersion);
			parameters.Add(vparamTimeZone);

			CommandParametrized(request, parameters);
		}
		#endregion Mise à jour

		#region Suppression

		/// <summary>
		/// Deletes one controller row by id. This statement issues no delete on the Element table.
		/// </summary>
		public void DeleteFlowController(int flowControllerId)
		{
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();

			string request = "DELETE FROM FlowController WHERE FlowController_Id=@FlowController_Id";
			SQLiteParameter vparamFlowControllerId = new SQLiteParameter("@FlowController_Id") { Value = flowControllerId };
			parameters.Add(vparamFlowControllerId);

			CommandParametrized(request, parameters);
		}

		#endregion Suppression

		#endregion Gestion des controlleurs
		#region Gestion des éléments génériques

		#region Création

		/// <summary>
		/// Creates a container of any type by matching the enum name against ContainerType.Name to
		/// get the type id. Only Name, Parent_ID and the type are written, so unlike CreateBuilding
		/// this insert leaves Project_ID unset. A null name is stored as "element".
		/// </summary>
		public int CreateElementContainer(string name, int parentId, ContainerType elementType)
		{
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();

			string request = "INSERT INTO ElementContainer(Name, Parent_ID, ContainerType_Id) \r\n" +
							"SELECT @Name, @Parent_ID, ct.ContainerType_Id FROM ContainerType ct WHERE ct.Name = \'" + elementType.ToString() + "\'";

			SQLiteParameter vparamName = new SQLiteParameter("@Name") { Value = (name == null) ? "element" : name };
			SQLiteParameter vparamParentId = new SQLiteParameter("@Parent_ID") { Value = parentId };
			parameters.Add(vparamName);
			parameters.Add(vparamParentId);

			return CommandInsert(request, parameters);
		}

		#endregion Création

		#region Mise à jour
		/// <summary>
		/// Renames and re-parents one container by id. A null name is stored as "element", as in
		/// CreateElementContainer.
		/// </summary>
		public void UpdateElementContainer(int elmtContainerId, string name, int parentId)
		{
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();

			string request = "UPDATE ElementContainer SET Name=@Name, Parent_ID=@Parent_ID WHERE ElementContainer_Id=@ElementContainer_Id";
			SQLiteParameter vparamName = new SQLiteParameter("@Name") { Value = (name == null) ? "element" : name };
			SQLiteParameter vparamParentId = new SQLiteParameter("@Parent_ID") { Value = parentId };
			SQLiteParameter vparamElmtContainerId = new SQLiteParameter("@ElementContainer_Id") { Value = elmtContainerId};
			parameters.Add(vparamName);
			parameters.Add(vparamParentId);
			parameters.Add(vparamElmtContainerId);

			CommandParametrized(request, parameters);
		}
		#endregion Mise à jour

		#region Suppression
		/// <summary>
		/// Shallow delete: only the row with this id is removed, and this call deletes no child
		/// rows.
		/// </summary>
		public void DeleteElementContainer(int elementId)
		{
			DeleteElementContainerInDeep(elementId, false);
		}

		// Suppression des éléments en cascade
		public void DeleteElementContainerInDeep(int elementId, bool deepDelete = false)
		{
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            List<int> childIds = new List<int>();
            List<int> idsOfSpace = new List<int>();

			// Children are deleted depth-first, before their parent. For Building → Storey →
			// Space, the Space row goes first, then the Storey, then the Building.
			if (deepDelete)
			{
				// Saisi des fils
				DataTable vdt = GetElementContainerList(elementId);
				// Relies on GetElementContainerList, because only that query adds the
				// ContainerTypeName alias read below.
				foreach (DataRow dtRow in vdt.Rows)
				{
					int id = Convert.ToInt32(dtRow["ElementContainer_Id"].ToString());
					string containerType = dtRow["ContainerTypeName"].ToString();
					childIds.Add(id);
					if (containerType == ContainerType.Space.ToString())
                    {
						idsOfSpace.Add(id);

					}

				}

				// Suppression des fils en cascades
				foreach (int childId in childIds)
				{
					DeleteElementContainerInDeep(childId, true);
				}
			}

			// The element's own row is deleted last, whether or not deepDelete was set.
			string request = "DELETE FROM ElementContainer WHERE ElementContainer_Id=@ElementContainer_Id";
			SQLiteParameter vparamParentId = new SQLiteParameter("@ElementContainer_Id") { Value = elementId };
			parameters.Add(vparamParentId);

			CommandParametrized(request, parameters);
		}
		#endregion Suppression
		#region Duplication
		/// <summary>
		/// Copies the subtree below parentId under newParentId. The container at parentId is not
		/// copied itself. Each direct child is inserted with the same name and type id, and the
		/// method then recurses from the original child to its copy. For example, copying Building
		/// 5 (Storey 7 holding Space 9) to container 20 creates a storey under 20, then a space
		/// under that new storey.
		/// </summary>
		public void DuplicateElementContainer(int parentId, int newParentId)
		{
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();

			DataTable vdt = GetElementContainerList(parentId);
			foreach (DataRow dtRow in vdt.Rows)
			{
				string name = dtRow["Name"].ToString();
				// Despite its name, parentID holds the original child's id, which is the source
				// for the next recursion level.
				int parentID = Convert.ToInt32(dtRow["ElementContainer_Id"].ToString());
				int containerTypeId = Convert.ToInt32(dtRow["ContainerType_Id"].ToString());

				string request = "INSERT INTO ElementContainer (Name, Parent_ID, ContainerType_Id) VALUES(@Name, @Parent_ID, @ContainerType_Id)";
				SQLiteParameter vparamName = new SQLiteParameter("@Name") { Value = name };
				SQLiteParameter vparamParentId = new SQLiteParameter("@Parent_ID") { Value = newParentId };
				SQLiteParameter vparamContainerTypeId = new SQLiteParameter("@ContainerType_Id") { Value = containerTypeId };
				parameters.Add(vparamName);
				parameters.Add(vparamParentId);
				parameters.Add(vparamContainerTypeId);

				// The id returned for the copy becomes the new parent when that child's own
				// children are copied.
				int id = CommandInsert(request, parameters);
				DuplicateElementContainer(parentID, id);
			}
		}

		#endregion Duplication

		#region Listing
		/// <summary>
		/// Returns containers of the given type in a project whose names start with prefix. The
		/// join on Project means only rows whose Project_ID points to an existing project can
		/// match. A null prefix gives LIKE '%', which matches every name.
		/// </summary>
		public DataTable GetElementContainerListUnderProjectByPrefix(ContainerType type, string prefix, int projectId)
		{
			DataTable mDt = null;
			string request = "SELECT ec.* FROM ElementContainer ec\r\n" +
								"INNER JOIN ContainerType ct ON ec.ContainerType_Id = ct.ContainerType_Id\r\n" +
								"INNER JOIN Project proj  ON proj.project_id = ec.project_id\r\n" +
								"WHERE ct.Name = \'" + type.ToString() + "\'" +
								" AND  ec.Name LIKE \'" + prefix?.Replace("'", "''") + "%\'" +
								" AND proj.project_id=" + projectId;
			mDt = CommandDataTable(request);

			return mDt;
		}

		/// <summary>
		/// Returns a flat list of every container row carrying this Project_Id, with no filtering
		/// by type or hierarchy.
		/// </summary>
		public DataTable GetElementContainerListUnderProject(int projectId)
		{
			string request = "SELECT DISTINCT * FROM ElementContainer WHERE Project_Id =" + projectId;
			return CommandDataTable(request);
		}
		/// <summary>
		/// Returns the direct children of any type. The extra ContainerTypeName column is read by
		/// DeleteElementContainerInDeep, and ElementContainer_Id is read by all the recursive
		/// walkers.
		/// </summary>
		public DataTable GetElementContainerList(int parentId)
		{
			DataTable mDt = null;
			string request = "SELECT DISTINCT ec.*, ct.Name as ContainerTypeName FROM ElementContainer ec \r\n" +
								"INNER JOIN ContainerType ct ON ec.ContainerType_Id = ct.ContainerType_Id\r\n" +
								"WHERE ec.Parent_Id =" + parentId;
			mDt = CommandDataTable(request);

			return mDt;
		}

		/// <summary>
		/// Works like GetElementContainerList, but keeps only one type and omits the
		/// ContainerTypeName column.
		/// </summary>
		public DataTable GetElementContainerListFromType(int parentId, ContainerType type)
		{
			DataTable mDt = null;
			string request = "SELECT DISTINCT ec.* FROM ElementContainer ec\r\n" +
								"INNER JOIN ContainerType ct ON ec.ContainerType_Id = ct.ContainerType_Id \r\n" +
								"WHERE ct.Name = \'" + type.ToString() + "\'" +
								" AND ec.Parent_Id =" + parentId;
			mDt = CommandDataTable(request);

			return mDt;
		}

		// Renvoit la liste des sous éléments directs d'un élément donné, filtrés par type et préfixe.
		public DataTable GetElementContainerListUnderElementContainerByPrefix(ContainerType type, string prefix, int elementId)
		{
			DataTable mDt = null;
			// Joining on the parent row means elementId must itself exist as a container, or the
			// result is empty. A null prefix gives LIKE '%' and matches all names of that type.
			string request = "SELECT ec.* FROM ElementContainer ec\r\n" +
								"INNER JOIN ContainerType ct ON ec.ContainerType_Id = ct.ContainerType_Id\r\n" +
								"INNER JOIN ElementContainer ecparent  ON ecparent.ElementContainer_Id = ec.parent_id\r\n" +
								"WHERE ct.Name = \'" + type.ToString() + "\'" +
								" AND  ec.Name LIKE \'" + prefix?.Replace("'", "''") + "%\'" +
								" AND ecparent.ElementContainer_Id=" + elementId;
			mDt = CommandDataTable(request);

			return mDt;
		}

		/// <summary>
		/// Finds the largest number that follows prefix in the names of containers of this type
		/// anywhere below elementId, and returns 0 when there is none. prefix must not be null,
		/// because its Length is read. For example, with prefix "Room", the names "Room3", "Room12"
		/// and "RoomA" give 3 and 12, and this level yields 12 unless a deeper level holds more.
		/// </summary>
		public int GetMaxIndexSuffixInDeep(ContainerType type, string prefix, int elementId)
		{
			var maxIndex = 0;
			var allIndexSuffix = new List<int>() { };

			DataTable dtb = GetElementContainerListUnderElementContainerByPrefix(type, prefix, elementId);
			foreach (DataRow dtRow in dtb.Rows)
			{
				string name = dtRow["Name"].ToString();
				// Keeps whatever follows the prefix. LIKE already ensured the name begins with it,
				// ignoring ASCII case.
				string numberPart = name.Substring(prefix.Length, name.Length - (prefix.Length));

                try
                {
                    int number = Convert.ToInt32(numberPart);
                    allIndexSuffix.Add(number);
                }
                catch (FormatException) { }
            }

			// Recurses into every direct child regardless of its type, so matches at any depth
			// count. Each child adds its own subtree's maximum, or 0 if it has none.
			DataTable dtb2 = GetElementContainerList(elementId);
			foreach (DataRow dtRow in dtb2.Rows)
			{
				int id = Convert.ToInt32(dtRow["ElementContainer_Id"].ToString());
				int maxIndexInDeep = GetMaxIndexSuffixInDeep(type, prefix, id);
				allIndexSuffix.Add(maxIndexInDeep);
			}

			// Sorting ascending and then reversing leaves the largest value at index 0. An empty
			// list keeps maxIndex at 0.
			if (allIndexSuffix.Count > 0)
			{
				allIndexSuffix.Sort();
				allIndexSuffix.Reverse();
				maxIndex = allIndexSuffix[0];
			}

			return maxIndex;
		}

		/// <summary>
		/// Finds the project through the container's own Project_ID. A container whose Project_ID
		/// is unset or points to no project gives an empty table.
		/// </summary>
		public DataTable GetProjectFromElementContainer(int elementId)
		{
			DataTable mDt = null;
			string request = "SELECT pr.* FROM Project pr\r\n" +
								"INNER JOIN ElementContainer ec ON ec.Project_ID = pr.Project_ID\r\n" +
								"WHERE ec.ElementContainer_Id =" + elementId;
			mDt = CommandDataTable(request);

			return mDt;
		}

		/// <summary>
		/// Self-join that returns the parent's row. A container whose Parent_Id matches no row
		/// gives an empty table.
		/// </summary>
		public DataTable GetParentFromElementContainer(int elementId)
		{
			DataTable mDt = null;
			string request = "SELECT par.* FROM ElementContainer par\r\n" +
								"INNER JOIN ElementContainer ec ON  ec.Parent_Id = par.ElementContainer_Id\r\n" +
								"WHERE ec.ElementContainer_Id =" + elementId;
			mDt = CommandDataTable(request);

			return mDt;
		}

		#endregion Listing
		#endregion Gestion des éléments génériques

		#region Gestion des périphérie

		/// <summary>
		/// Returns the controller's Element rows, each with its MediaType name added as a Media
		/// column. The inner join drops elements whose MediaType_Id has no matching row.
		/// </summary>
		public DataTable GetPeripheralList(int flowControllerId)
		{
			DataTable data = null;
			string request = "SELECT elt.*, med.Name as Media FROM Element AS elt \r\n" +
								"INNER JOIN MediaType AS med ON med.MediaType_Id = elt.MediaType_Id \r\n" +
								"WHERE elt.FlowController_Id = " + flowControllerId;
			data = CommandDataTable(request);

			return data;
		}

		/// <summary>
		/// Returns the ids of a controller's elements whose media type name differs from
		/// MediaType.ROOMCONTROLLER. Both values are placed into the query through the
		/// String.Format placeholders {0} and {1}.
		/// </summary>
		public List<int> GetPeripheralListExcludedRoomController(int flowControllerId)
		{
			string request = String.Format("SELECT elt.Element_id FROM Element elt " +
				"INNER JOIN Flowcontroller fl ON fl.Flowcontroller_id = elt.Flowcontroller_id " +
				"INNER JOIN MediaType md ON md.MediaType_Id = elt.MediaType_Id WHERE" +
				" md.Name != '{0}' AND fl.Flowcontroller_id = {1}", MediaType.ROOMCONTROLLER, flowControllerId);
			DataTable table = CommandDataTable(request);
			var list = new List<int> { };

			// Without ORDER BY, the ids keep whatever order SQLite returns the rows in.
			foreach (DataRow dtRow in table.Rows)
			{
				var elementId = Convert.ToInt32(dtRow["Element_id"]);
				list.Add(elementId);
			}

			return list;
		}
		#endregion Gestion des périphérie
	}
}
