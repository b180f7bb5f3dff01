/*
 * Revit external command that copies a selected room group onto other views. Execute reads the
 * group's annotation data, loads the annotation family and the text note type, and asks the user
 * for target views. For each view, MakeRoomForView redraws the group's detail lines at that view's
 * level elevation and adds text notes plus a new annotation symbol. CreateNewGroup then groups
 * everything gathered in m_ElmSet. The fields set at the start of Execute and the two load steps
 * must be in place before MakeRoomForView runs, and m_ElmSet must be cleared between views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Forms;
using MelsaRo;
using NorveVik;
using View = Autodesk.Revit.DB.View;

namespace GroupAnnotationTools
{
    /// <summary>
    /// With automatic mode, Revit wraps the whole Execute call in one transaction, so returning
    /// Failed or Cancelled discards everything created for earlier views too.
    /// </summary>
    [Transaction(TransactionMode.Automatic)]
    class AnnotateGroupCommand : IExternalCommand
    {
        #region Fields

        /// <summary>
        /// Set only by LoadAnnotationFamily; Execute stops when it is still null afterwards.
        /// </summary>
        private AnnotationSymbolType m_AnnotSymbolType;
        /// <summary>
        /// Stays null unless LoadTextNoteType finds a match, in which case new text notes keep the
        /// document's default type.
        /// </summary>
        private TextNoteType TextNoteType;
        private ExternalCommandData m_CmdData;
        private Document m_Doc;
        private View m_ActiveView;
        private Autodesk.Revit.Creation.Application m_App;
        private Autodesk.Revit.Creation.Document m_AppDoc;
        /// <summary>
        /// Collects every element created for the current view; CreateNewGroup turns it into a
        /// group and Execute clears it before the next view.
        /// </summary>
        private ElementSet m_ElmSet = new ElementSet();

        #endregion

        #region Methods
        /// <summary>
        /// Each check either continues or shows a message and returns Failed. The checks run in
        /// order: a room group is selected, its annotation data is read and parsed, and the
        /// annotation family is available. After that, each chosen view is processed in turn.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet acElements)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            this.m_CmdData = commandData;
            m_Doc = this.m_CmdData.Application.ActiveUIDocument.Document;
            this.m_ActiveView = this.m_Doc.ActiveView;
            m_App = m_CmdData.Application.Application.Create;
            m_AppDoc = this.m_CmdData.Application.ActiveUIDocument.Document.Create;

            //Проверяем, выбрана ли группа
            Group selGrp = null;

            // If several selected elements match, the last one decides; a matching element that is
            // not a Group leaves selGrp null.
            foreach (Element e in this.m_CmdData.Application.ActiveUIDocument.Selection.Elements)
            {
                if (e.Name.Contains("Группа комнат"))
                    selGrp = e as Group;
            }
            if (selGrp == null)
            {
                System.Windows.Forms.MessageBox.Show("Выберите группу комнат и аннотацию с данными комнат", StringDecoder.DecodeBase64Text("QwBvAHAAeQAgAHIAbwBvAG0AcwA="), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return Result.Failed;
            }

            //Пытаемся найти аннотацию
            string level = "";
            // Defaults kept when the annotation lacks the corresponding parameters.
            int RoomNumber = 0;
            double area = 0;
            // Fills level, RoomNumber and area by ref; this fails only when the annotation's code
            // parameter is not 101.
            if (!GetAnnotationData(selGrp, ref level, ref RoomNumber, ref area))
            {
                System.Windows.Forms.MessageBox.Show("Выберите группу комнат и аннотацию с данными комнат", StringDecoder.DecodeBase64Text("QwBvAHAAeQAgAHIAbwBvAG0AcwA="), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return Result.Failed;
            }
            //Пытаемся распознать текст в аннотации

            string Index = "";
            string Floor = "";
            // Rejects an empty level, which is also what remains when the group had no matching
            // annotation, so this check catches that case as well.
            if (!ParseAnnotationText(ref level, ref Index, ref Floor))
            {
                System.Windows.Forms.MessageBox.Show("Выберите группу комнат и аннотацию с данными комнат", StringDecoder.DecodeBase64Text("QwBvAHAAeQAgAHIAbwBvAG0AcwA="), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return Result.Failed;
            }

            // The return value is not used; success is judged by whether m_AnnotSymbolType got
            // set.
            LoadAnnotationFamily();
            if (this.m_AnnotSymbolType == null)
            {
                System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeBase64Text("QwBhAG4AIABuAG8AdAAgAGMAcgBlAGEAdABlACAARgBhAG0AaQBsAHkAIABBAG4AbgBvAHQAYQB0AGkAbwBuACAAUwB5AG0AYgBvAGwAOgAgAFQATwBWAE4AQQAgAEEAVQBUAE8AQQBSAEUAQQAgAEwAQQBCAEUATAAgAE4AVQBNAEIARQBSAA=="), StringDecoder.DecodeBase64Text("QQB1AHQAbwAgAGEAcgBlAGEA"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return Result.Failed;
            }


            //получаем список всех видов, типа проекта
            CopyRoomsDlg dlg = new CopyRoomsDlg(this.m_Doc);

            if (dlg.ShowDialog() != DialogResult.OK)
                return Result.Cancelled;
            // Set again once the modal dialog has closed, because showing the dialog can reset the
            // cursor.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;


            // Loaded once here, before the loop, since every view uses the same text note type.
            LoadTextNoteType();
            //цикл создания комнат на выбранных видах
            foreach (ElementId viewId in dlg.SelectedViewIds)
            {
                View view = (View)m_Doc.get_Element(viewId);

                // RoomNumber is passed by ref, so a number raised for one view carries over to the
                // following views.
                if (!MakeRoomForView(view, selGrp, ref level, ref RoomNumber, ref Index, ref Floor, area))
                    return Result.Failed;

                // создаем новую группу
                CreateNewGroup();
                // Without clearing, the next view's group would also try to include this view's
                // elements.
                m_ElmSet.Clear();
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Walks the group members in order. The first AnnotationSymbol is only remembered. Each
        /// DetailLine is redrawn in the view with its Z replaced by the level elevation, and only
        /// DetailLines advance lineIndex. The third line (index 2) gets a note with Index and the
        /// fourth (index 3) a note with Addr. pos becomes the midpoint between the third line's
        /// first endpoint and the fourth line's second one. For example, (0,0) and (4,2) give
        /// (2,1). Returns false only when the view already holds a marked annotation.
        /// </summary>
        private bool MakeRoomForView(View view, Group selGrp, ref string level, ref int RoomNumber, ref string Index, ref string Addr, double area)
        {
            AnnotationSymbol annotationSymbol = null;
            XYZ pos = new XYZ();
            bool isAnnFound = false;
            int lineIndex = 0;
            // Id 0 means no matching line style was found; the check before setting the style
            // relies on this.
            ElementId LineStyleId = new ElementId(0);

            //расставляем элементы комнат
            double z = view.GenLevel.Elevation;
            foreach (Element e in selGrp.Members)
            {
                // Once an annotation is captured, later annotation symbols fail the DetailLine
                // cast and are skipped, as are all other member types.
                if (!isAnnFound)
                {
                    annotationSymbol = e as AnnotationSymbol;
                    if (annotationSymbol != null)
                    {
                        isAnnFound = true;
                        continue;
                    }
                }

                DetailLine line = e as DetailLine;
                if (line != null)
                {
                    XYZ plinep1 = new XYZ(line.GeometryCurve.get_EndPoint(0).X,
                                         line.GeometryCurve.get_EndPoint(0).Y, z);
                    XYZ plinep2 = new XYZ(line.GeometryCurve.get_EndPoint(1).X,
                                         line.GeometryCurve.get_EndPoint(1).Y, z);

                    // The style is looked up only on the first detail line, and the id found is
                    // reused for every later line.
                    if (lineIndex == 0)
                    {
                        //определяем id типа линий с выбранным именем
                        ElementArray line_styles = line.LineStyles;
                        foreach (Element ls in line_styles)
                        {
                            if (ls.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAATQBBAEkATgAgAEYAUgBBAE0ARQA="))
                            {
                                LineStyleId = ls.Id;
                                break;
                            }
                        }
                    }


                    Line geomLine = m_App.NewLine(plinep1, plinep2, true);

                    // The detail curve is created in the target view from a bound line between the
                    // two flattened endpoints.
                    DetailCurve dline = m_AppDoc.NewDetailCurve(view, geomLine) as DetailCurve;

                    // When no style was found, the new curve keeps the default line style.
                    if (LineStyleId.IntegerValue != 0)
                    {
                        ParameterSet dParaSet = dline.Parameters;
                        foreach (Parameter param in dParaSet)
                        {
                            if (param.Definition != null && param.Definition.Name ==
                                                            StringDecoder.DecodeBase64Text("TABpAG4AZQAgAFMAdAB5AGwAZQA="))
                            {
                                param.Set(LineStyleId);
                                break;
                            }
                        }
                    }
                    this.m_ElmSet.Insert(dline);
                    if (lineIndex == 2)
                    {
                        // The end point is passed first, so inside the helper the note's direction
                        // runs from the line's start to its end.
                        CreateTextNoteWithAlignment(plinep2, plinep1, Index, view);
                        pos = plinep1;
                    }
                    if (lineIndex == 3)
                    {
                        CreateTextNoteWithAlignment(plinep2, plinep1, Addr, view);
                        pos = GetMiddlePoint(ref pos, ref plinep2);
                    }
                    lineIndex++;
                }
            }


                // A group without an annotation gets only lines and notes; the method still
                // returns true.
                if (annotationSymbol != null)
                {
                    XYZ anPoint = new XYZ(0d, 0d, z);
                    // The symbol is created at the origin of the level plane, so the relative Move
                    // below translates it by pos. With fewer than three detail lines pos stays
                    // zero and the symbol stays there.
                    AnnotationSymbol NewAnnotSymbol = m_AppDoc.NewAnnotationSymbol(anPoint, this.m_AnnotSymbolType, view);

                    NewAnnotSymbol.Location.Move(pos);

                    this.m_ElmSet.Insert(NewAnnotSymbol);

                    // Returns -1 when the view already contains an annotation marked with code
                    // 101; otherwise it returns one more than the largest room number found there.
                    int maxRoomNum = GetMaxRoomNum(view);

                    if (maxRoomNum == -1)
                    {
                        System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeBase64Text("TQBhAGkAbgAgAGYAcgBhAG0AZQAgAGEAbAByAGUAYQBkAHkAIABjAHIAZQBhAHQAZQBkACAAbwBuACAAbABlAHYAZQBsADoAIAA=") + view.Name);

                        return false;
                    }

                // The room number only ever grows. For example, with 5 from the source and 8 from
                // the view, the new symbol gets 8.
                if (RoomNumber < maxRoomNum)
                        RoomNumber = maxRoomNum;

                    ParameterSet ASParSet = NewAnnotSymbol.Parameters;
                    foreach (Parameter param in ASParSet)
                    {
                        if (param.Definition == null)
                            continue;

                        if (param.Definition.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAAQwBPAEQARQA="))
                        {
                            // Writing 101 marks this symbol; GetMaxRoomNum looks for that mark, so
                            // a second run on the same view is refused.
                            param.Set(101);
                        }
                        else if (param.Definition.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAARgBPAFIATQBVAEwAQQA="))
                        {
                            param.Set(level);
                        }
                        else if (param.Definition.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAATgBVAE0AQgBFAFIA"))
                        {
                            param.Set(RoomNumber.ToString());
                        }
                        else if (param.Definition.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAAQQBSAEUAQQA="))
                        {
                            param.Set(area);
                        }
                        else if (param.Definition.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAAVABZAFAARQA="))
                        {
                            param.Set("");
                        }
                        else if (param.Definition.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAARgBMAE8ATwBSAA=="))
                        {
                            param.Set(view.Name);
                        }
                    }

                }
                return true;

         }

        /// <summary>
        /// The angle comes from NorveVik.Geometry.WAngle, and orient is built as (sin, −cos, 0)
        /// from it; for angle 0 that is (0,−1,0). The note is centred on the segment's midpoint.
        /// Its base direction is along the segment and its width equals the segment length.
        /// </summary>
        private void CreateTextNoteWithAlignment(XYZ plinep1, XYZ plinep2, string text, View viewPlan)
         {
             double angle = NorveVik.Geometry.WAngle(plinep1, plinep2);
             XYZ orient = new XYZ(Math.Sin(angle), -Math.Cos(angle), 0);

             XYZ ab = plinep1 - plinep2;

            XYZ newPoint = GetMiddlePoint(ref plinep1, ref plinep2);


              TextNote txt = m_AppDoc.NewTextNote(viewPlan, newPoint,
                                                     ab.Normalize(), orient, ab.GetLength(), ( TextAlignFlags.TEF_ALIGN_CENTER |
                                                     TextAlignFlags.TEF_ALIGN_MIDDLE),
                                                      text);

              if (TextNoteType != null)
              {
                  txt.TextNoteType = TextNoteType;
              }

            // Added to m_ElmSet so the note joins the view's new group.
            m_ElmSet.Insert(txt);
        }

        /// <summary>
        /// Neither argument is changed despite being passed by ref. For example, (0,0,0) and
        /// (4,2,6) give (2,1,3).
        /// </summary>
        private XYZ GetMiddlePoint( ref XYZ plinep1, ref XYZ plinep2)
        {
            return new XYZ(plinep1.X + (plinep2.X - plinep1.X) / 2,
                           plinep1.Y + (plinep2.Y - plinep1.Y) / 2,
                           plinep1.Z + (plinep2.Z - plinep1.Z) / 2);
        }

        /// <summary>
        /// The text is split into the part inside the last parentheses before the final space
        /// (Index) and the part after that space (Formula). For "A(12) 3", Formula becomes "3" and
        /// Index becomes "12". Without a space, Formula is the whole string minus ')' characters
        /// and Index stays empty. Results are prepended to the passed strings, so callers must pass
        /// empty strings. str itself is not modified.
        /// </summary>
        private bool ParseAnnotationText(ref string str, ref string Index, ref string Formula)
         {
             if (str == "")
                 return false;

             int i = str.Length - 1;
             // Characters are taken from the end, ')' is dropped, and the loop stops at the first
             // space; i is left on that space.
             for (; i >= 0; i--)
             {
                 if (str[i] != ')')
                 {
                     if (str[i] == ' ')
                         break;
                     Formula = Formula.Insert(0, str[i].ToString());
                 }
             }
  
             // Steps over the space and the character just before it, which in the expected format
             // is the closing parenthesis.
             i -= 2;
             for (; i >= 0; i--) 
             {
                 if (str[i] =='(')
                     break;
                 Index = Index.Insert(0, str[i].ToString());
             }

             return true;
         }

        /// <summary>
        /// Reads every member annotation whose upper-cased name matches the decoded name. A later
        /// match overwrites earlier values. Returns true even when no annotation matches, leaving
        /// the outputs unchanged. Returns false only when a code parameter other than 101 is seen.
        /// </summary>
        private bool GetAnnotationData(Group selGrp, ref string level, ref int RoomNumber, ref double area)
         {
             //Пытаемся получить элемент аннотации
             foreach ( Element e in selGrp.Members)
             {
                 AnnotationSymbol annotationSymbol = e as AnnotationSymbol;

                 if ( annotationSymbol != null && StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAATABBAEIARQBMACAATgBVAE0AQgBFAFIA") == annotationSymbol.Name.ToUpper())
                 {
                     ParameterSet ASParSet = annotationSymbol.Parameters;
                     foreach (Parameter param in ASParSet)
                     {
                         if (param.Definition == null)
                            continue;

                        if (param.Definition.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAATgBVAE0AQgBFAFIA"))
                        {
                            try
                            {
                               // A null string converts to 0 without an exception; text that is
                               // not a number throws and leaves RoomNumber unchanged.
                               RoomNumber = Convert.ToInt32(param.AsString());
                            }
                            catch
                            {
                                continue;
                            }
                            

                        }
                        else if (param.Definition.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAARgBPAFIATQBVAEwAQQA="))
                        {
                            level = param.AsString();

                        }
                        else if (param.Definition.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAAQQBSAEUAQQA="))
                        {
                            area = param.AsDouble();

                        }
                        else if (param.Definition.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAAQwBPAEQARQA="))
                        {
                            int AnnotSymbCode = param.AsInteger();
                            // The source annotation must carry the same 101 mark that
                            // MakeRoomForView writes on new symbols.
                            if ( AnnotSymbCode != 101)
                                return false;
                        }

                     }

                 }
             }

             return true;
         }

        /// <summary>
        /// Groups the collected elements, then names the group type "1", "2" and so on. n is only
        /// incremented when the thrown message equals one specific decoded text. Any other
        /// exception ends the loop, and the type keeps whatever name it had.
        /// </summary>
        private void CreateNewGroup()
        {
            int n = 1;
            Group grp = m_AppDoc.NewGroup(m_ElmSet);

            bool lFin = false;
            while (lFin == false)
            {
                try
                {
                    grp.GroupType.Name = n.ToString();

                    lFin = true;

                }
                catch (System.Exception e)
                {
                    if (e.Message == StringDecoder.DecodeBase64Text("SQBuAHQAZQBnAGUAcgBWAGEAbAB1AGUAIABkAG8AZQBzACAAbgBvAHQAIABmAGEAbABsACAAdwBpAHQAaABpAG4AIAB0AGgAZQAgAGUAeABwAGUAYwB0AGUAZAAgAHIAYQBuAGcAZQAuAA=="))
                        n++;
                    else
                        break;
                }
            }
        }


        /// <summary>
        /// For each target parameter, the value is copied from the source parameter with the same
        /// definition name.
        /// </summary>
        private void CopyParameterValues(ParameterSet grpParameters, ParameterSet sourceParameters)
        {
            foreach (Parameter param in grpParameters)
            {
                CopyParameterValue(param, sourceParameters);
            }
        }


        /// <summary>
        /// Only the first source parameter with the same name is used; the break after the try
        /// stops the search even when setting failed. Parameters of storage type None match no case
        /// and are left unchanged. Errors are shown in a message box instead of being thrown.
        /// </summary>
        private void CopyParameterValue(Parameter param, ParameterSet sourceParameters)
        {
            foreach (Parameter sourceParam in sourceParameters)
            {
                if (sourceParam.Definition.Name == param.Definition.Name)
                {
                    try
                    {
                        switch (sourceParam.StorageType)
                        {
                            case StorageType.Double:
                                param.Set(sourceParam.AsDouble());
                                break;
                            case StorageType.ElementId:
                                param.Set(sourceParam.AsElementId());
                                break;
                            case StorageType.Integer:
                                param.Set(sourceParam.AsInteger());
                                break;
                            case StorageType.String:
                                param.Set(sourceParam.AsString());
                                break;
                        }
                    }
                    catch ( Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.ToString());
                    }
                        break;

                }
            }
        }


        //Load text note type
        private void LoadTextNoteType()
         {
             // The first type whose upper-cased name equals the decoded constant is kept; if none
             // matches, TextNoteType stays null.
             TextNoteTypeSet TipSet = m_Doc.TextNoteTypes;
             //Находим текстовый тип по имени
             foreach (TextNoteType tt in TipSet)
             {
                 if ( tt.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAAVABFAFgAVAAxAA=="))
                 {
                     TextNoteType = tt;
                     break;
                 }

             }

         }

        /// <summary>
        /// Scans groups visible in the view whose names contain the fixed substring "CALVALIX".
        /// Inside them it looks at annotations with the matching name and tracks the largest
        /// numeric room number. Returns -1 as soon as any such annotation has code 101. Otherwise
        /// it returns max + 1, so numbers 3 and 7 give 8 and no numbers give 1.
        /// </summary>
        private int GetMaxRoomNum(View view)
        {
            int maxNum = 0;
            FilteredElementCollector collector = new FilteredElementCollector(m_Doc, view.Id);
            IList<Element> GroupElements = collector.OfClass(typeof(Group)).ToElements();

            foreach (Element e in GroupElements)
            {
                Group grp = e as Group;

                if (grp != null && grp.Name.Contains("CALVALIX"))
                {
                    foreach (Element eV in grp.Members)
                    {
                        AnnotationSymbol annotationSymbol = eV as AnnotationSymbol;

                        //Находим аннотацию из семейства
                        if (annotationSymbol != null && StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAATABBAEIARQBMACAATgBVAE0AQgBFAFIA") == annotationSymbol.Name.ToUpper())
                        {
                            //Получаем доступ к ее параметрам
                            ParameterSet ASParSet = annotationSymbol.Parameters;

                            foreach (Parameter param in ASParSet)
                            {
                                if (param.Definition == null)
                                    continue;

                                if (param.Definition.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAATgBVAE0AQgBFAFIA"))
                                {
                                    int num = 0;

                                    try
                                    {
                                        num = Convert.ToInt32(param.AsString());
                                    }
                                    catch
                                    {
                                        // A number that cannot be parsed is ignored and does not
                                        // affect the maximum.
                                        continue;
                                    }

                                    if (maxNum < num)
                                        maxNum = num;
                                }
                                else if (param.Definition.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAAQwBPAEQARQA="))
                                {
                                    int AnnotSymbCode = param.AsInteger();
                                    if (AnnotSymbCode == 101)
                                        return -1;
                                }

                            }

                        }
                    }
                }
            }

            maxNum++;
            return maxNum;
        }

        //Load annotation symbol family
        private bool LoadAnnotationFamily()
        {
            string familyPath = this.GetType().Assembly.Location;
            familyPath = familyPath.Replace(StringDecoder.DecodeBase64Text("QQB1AHQAbwBBAHIAZQBhAFQAbwB2AG4AYQAuAGQAbABsAA=="), StringDecoder.DecodeBase64Text("VABvAHYAbgBhACAAQQB1AHQAbwBBAFIARQBBACAATABhAGIAZQBsAC4AcgBmAGEA"));

            //Попытка загрузить семейство
            Family f = null;
            // LoadFamily's result is not checked; the symbol type list below decides whether
            // loading worked.
            m_Doc.LoadFamily(familyPath, out f);

            //Проверяем что семейство загрузилось
            AnnotationSymbolTypeSet SISet = m_Doc.AnnotationSymbolTypes;

            foreach (AnnotationSymbolType sis in SISet)
            {
                if (sis.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAATABBAEIARQBMACAATgBVAE0AQgBFAFIA"))
                {
                   
                    m_AnnotSymbolType = sis;
                    return true;
                }
            }

            //Family is not loaded
            FilteredElementCollector cFilter = new FilteredElementCollector(m_Doc);
            IList<Element> IlistElement = cFilter.OfClass(typeof(Family)).ToElements();

            foreach (Element e in IlistElement)
            {
                // The collector is limited to Family elements, so this cast does not yield null.
                f = e as Family;
                if (f.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAATABBAEIARQBMAA=="))
                {
                    m_Doc.Delete(f);
                    break;
                }
            }

            //Try to load family again
            m_Doc.LoadFamily(familyPath, out f);

            SISet = m_Doc.AnnotationSymbolTypes;
            foreach (AnnotationSymbolType sis in SISet)
            {
                if (sis.Name.ToUpper() == StringDecoder.DecodeBase64Text("VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAATABBAEIARQBMACAATgBVAE0AQgBFAFIA"))
                {
                   
                    m_AnnotSymbolType = sis;
                    return true;
                }
            }
            return false;
        }

        #endregion

    }
}
