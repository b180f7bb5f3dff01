/*
 * Creates a shared parameter definition and binds it to one category in the active Revit document.
 * InsertParametr first makes an empty file next to the add-in assembly the application's
 * shared-parameter file and creates the definition in its "MainGroup" group. It then sets the
 * shared-parameter file name back to the value saved earlier. If the document already has a
 * binding whose definition has the same name, the category is added to that binding. Otherwise a
 * new instance or type binding is created. The filename field carries the saved name from
 * GetSharedParamsFile to InsertParametr.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using Autodesk.Revit.UI;using Autodesk.Revit.DB;using Autodesk.Revit.ApplicationServices;using System.Windows.Forms;using System.IO;using System.Reflection;using System.Text.RegularExpressions;
namespace NorveVik
{
    public class AddParametr
    {
        /// <summary>
        /// Set only when a new binding is created; left unchanged when an existing binding is
        /// extended.
        /// </summary>
        internal Autodesk.Revit.DB.Binding currentBinding;
        Autodesk.Revit.ApplicationServices.Application app;
        private Autodesk.Revit.UI.ExternalCommandData m_revit;
        private Document m_document;
        private Category cat;
        private string filename;
        /// <summary>
        /// Chooses between an instance binding and a type binding when a new binding is made.
        /// </summary>
        private bool isInstance = true;
        public AddParametr(Autodesk.Revit.UI.ExternalCommandData revit, BuiltInCategory bCat,bool isInst)
        {
            app = revit.Application.Application;
            m_revit = revit;
            m_document = m_revit.Application.ActiveUIDocument.Document;
            isInstance = isInst;
            // Resolves the built-in category through the document's category settings.
            cat = m_document.Settings.Categories[bCat];
        }
        public void InsertParametr(string paramName, ParameterType paramType)
        {
            // Must run before the assignment below, because GetSharedParamsFile is what saves the
            // user's file name into filename.
            DefinitionGroup group = GetFile_Group();
            Definition definition = group.Definitions.Create(paramName, paramType);
            app.SharedParametersFilename = filename;//файл общих параметров пользователя – на место

            ElementBinding binding = null;
            Definition defInBind = null;
            // Matching is by definition name only, so any bound parameter with this name gets the
            // category added.
            DefinitionBindingMapIterator iterator = m_document.ParameterBindings.ForwardIterator();
            while (iterator.MoveNext()) //проверка на наличие параметра в биндинге
            {
                if (iterator.Key.Name == paramName)
                {
                    defInBind = iterator.Key;
                    binding = iterator.Current as ElementBinding;
                    break;
                }
            }

            if (binding != null)
            {
                // The changed category set is written back to the document's binding map through
                // ReInsert with the existing definition.
                binding.Categories.Insert(cat);
                m_document.ParameterBindings.ReInsert(defInBind, binding);
                return;
            }
            CategorySet categories = app.Create.NewCategorySet();
            categories.Insert(cat);
            if (isInstance)
            {
                currentBinding = app.Create.NewInstanceBinding(categories);
            }
            else
            {
                currentBinding = app.Create.NewTypeBinding(categories);
            }
            m_document.ParameterBindings.Insert(definition, currentBinding);


        }

        /// <summary>
        /// Opens the file prepared by GetSharedParamsFile and fetches or creates the group named
        /// MainGroup in it.
        /// </summary>
        private DefinitionGroup GetFile_Group()
        {
            DefinitionFile myDefinitionFile = GetSharedParamsFile();
            DefinitionGroup myDefinitionGroup = GetOrCreateSharedParamsGroup(
           myDefinitionFile, "MainGroup");
           
            return myDefinitionGroup;
        }

        /// <summary>
        /// Saves the current shared-parameter file name into filename, or an empty string with a
        /// message if reading it throws. It then creates or empties a file at the assembly's path
        /// with a decoded extension and makes that file the application's shared-parameter file. It
        /// returns null after a message if the file cannot be opened.
        /// </summary>
        public DefinitionFile GetSharedParamsFile()
        {
            try
            {
                filename = app.SharedParametersFilename;
            }
            catch
            {
                filename = "";
                System.Windows.Forms.MessageBox.Show(Helpers.DecodeBase64("TgBvACAAcwBoAGEAcgBlAGQAIABwAGEAcgBhAG0AcwAgAGYAaQBsAGUAIABzAGUAdAAuAA=="));
            }

            string tempPath = this.GetType().Assembly.Location;
            tempPath = Path.ChangeExtension(tempPath, Helpers.DecodeBase64("LgBwAHIAbQA="));
            StreamWriter sw = new StreamWriter(tempPath);
            sw.Close();
            app.SharedParametersFilename = tempPath;

            try
            {
                return app.OpenSharedParameterFile();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(Helpers.DecodeBase64("QwBhAG4AbgBuAG8AdAAgAG8AcABlAG4AIABzAGgAYQByAGUAZAAgAHAAYQByAGEAbQBzACAAZgBpAGwAZQAuAA=="));
                return null;
            }
        }
        /// <summary>
        /// Looks up a group by name and creates it if absent; a failed creation gives null instead
        /// of an exception.
        /// </summary>
        public DefinitionGroup GetOrCreateSharedParamsGroup(DefinitionFile sharedParametersFile,
        string groupName)
        {
            DefinitionGroup definitionGroup = sharedParametersFile.Groups[groupName];
            if (definitionGroup == null)
            {
                try
                {
                    definitionGroup = sharedParametersFile.Groups.Create(groupName);
                }
                catch
                {
                    definitionGroup = null;
                }
            }

            return definitionGroup;
        }
        /// <summary>
        /// Same lookup-or-create pattern for a definition, passing the visible flag to Create; a
        /// failed creation gives null.
        /// </summary>
        public Definition GetOrCreateSharedParamsDefinition(
         DefinitionGroup defGroup, ParameterType defType,
          string defName, bool visible)
        {
            Definition definition = defGroup.Definitions[defName];
            if (definition == null)
            {
                try
                {
                    definition = defGroup.Definitions.Create(defName, defType, visible);
                }
                catch
                {
                    definition = null;
                }
            }
            return definition;
        }
    }
}
