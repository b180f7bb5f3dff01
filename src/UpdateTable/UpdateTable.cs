/*
 * External command that rewrites the text of a selected text note as a table built from annotation
 * symbols of one type name. Execute keeps the document and the first selected TextNote in fields,
 * then shows the progress dialog with itself as TableUpdater. UpdateSelectedTable reads m_Doc,
 * m_Table and m_Progress, so it works only after Execute has set them. Between symbols it checks
 * the dialog's Cancelled flag. The note text is assigned only after every symbol is read, so a
 * cancel leaves the table unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MelsaRo;
using NorveVik;

namespace UpdateTable
{
    /// <summary>
    /// Команда обновляет выбранную таблицу площадей по аннотациям комнат документа
    /// </summary>
    [Transaction(TransactionMode.Automatic)]
    class UpdateTable : IExternalCommand
    {
        #region Fields

        private Document m_Doc;
        private TextNote m_Table;
        private UpdateTableProgress m_Progress;

        #endregion

        #region Methods

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            m_Doc = commandData.Application.ActiveUIDocument.Document;

            //Находим выбранную таблицу
            foreach (Element e in commandData.Application.ActiveUIDocument.Selection.Elements)
            {
                // Non-text elements give null and the search goes on, so the first TextNote in the
                // selection is used.
                m_Table = e as TextNote;
                if (m_Table != null)
                    break;
            }
            if (m_Table == null)
            {
                MessageBox.Show("Выберите таблицу площадей", StringDecoder.DecodeBase64Text("QQB1AHQAbwAgAGEAcgBlAGEA"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return Result.Failed;
            }

            //Окно хода обновления само запускает UpdateSelectedTable
            m_Progress = new UpdateTableProgress();
            m_Progress.TableUpdater = this;
            m_Progress.ShowDialog();
            // The result follows the dialog's Cancelled flag once the dialog has closed.
            return m_Progress.Cancelled ? Result.Cancelled : Result.Succeeded;
        }

        internal void UpdateSelectedTable()
        {
            CurrentUnits units = new CurrentUnits(m_Doc);
            IList<Element> symbols = new FilteredElementCollector(m_Doc).OfClass(typeof(AnnotationSymbol)).ToElements();
            List<KeyValuePair<int, string>> rows = new List<KeyValuePair<int, string>>();

            for (int i = 0; i < symbols.Count; i++)
            {
                // Progress runs from above 3 up to 99 with integer division. For example, with 4
                // symbols, i = 0 gives 3 + 96*1/4 = 27 and i = 3 gives 99. An empty symbol list
                // skips the loop, so there is no division by zero.
                m_Progress.TaskProgress.Value = 3 + 96 * (i + 1) / symbols.Count;
                // DoEvents lets the dialog repaint and handle a cancel click before the flag is
                // checked.
                Application.DoEvents();
                // Returning here skips the final assignment, so the table keeps its old text.
                if (m_Progress.Cancelled)
                    return;

                //Берём только аннотации с данными комнат
                if (symbols[i].Name.ToUpper() != StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAATABBAEIARQBMACAATgBVAE0AQgBFAFIA"))
                    continue;

                // A parameter that is not found leaves an empty number or floor, or a zero area,
                // in the row.
                string number = "";
                string floor = "";
                double area = 0;
                foreach (Parameter param in symbols[i].Parameters)
                {
                    // A parameter without a definition has no name to match.
                    if (param.Definition == null)
                        continue;

                    string name = param.Definition.Name.ToUpper();
                    if (name == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAATgBVAE0AQgBFAFIA"))
                        number = param.AsString();
                    else if (name == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAARgBMAE8ATwBSAA=="))
                        floor = param.AsString();
                    else if (name == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAAQQBSAEUAQQA="))
                        area = param.AsDouble();
                }

                int num;
                // A number that does not parse sorts as 0, but the row still shows the original
                // text.
                int.TryParse(number, out num);
                // Each row holds number, floor and area separated by tabs. The area goes through
                // CurrentUnits.ConvertAreaToLength and is formatted with sRoundArea.
                rows.Add(new KeyValuePair<int, string>(num, number + "\t" + floor + "\t" + units.ConvertAreaToLength(area).ToString(units.sRoundArea)));
            }

            //По строке на аннотацию, по возрастанию номера
            m_Table.Text = string.Join("\r\n", rows.OrderBy(r => r.Key).Select(r => r.Value));
        }

        #endregion
    }
}
