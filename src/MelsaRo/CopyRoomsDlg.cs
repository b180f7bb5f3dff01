/*
 * Lists the document's views that have a level and, when OK is pressed, stores the element ids of
 * the ticked views in SelectedViewIds. The constructor fills ViewsList and m_ViewIds together in
 * the same order, so a list index maps to the view id at the same index. OnOkButtonClick relies on
 * that pairing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;

namespace MelsaRo
{
    /// <summary>
    /// Диалог выбора видов, на которые копируется группа комнат
    /// </summary>
    public class CopyRoomsDlg : Form
    {
        /// <summary>
        /// Объект с контейнером
        /// </summary>
        private IContainer components;
        /// <summary>
        /// список видов
        /// </summary>
        internal CheckedListBox ViewsList;
        /// <summary>
        /// кнопка оk
        /// </summary>
        private Button okButton;
        /// <summary>
        /// кнопка cancel
        /// </summary>
        private Button cancelButton;
        /// <summary>
        /// id видов в порядке списка
        /// </summary>
        private List<ElementId> m_ViewIds = new List<ElementId>();
        /// <summary>
        /// id отмеченных видов
        /// </summary>
        internal List<ElementId> SelectedViewIds = new List<ElementId>();

        public CopyRoomsDlg(Document doc)
        {
            InitializeComponent();

            //список видов, у которых есть уровень
            foreach (Element e in new FilteredElementCollector(doc).OfClass(typeof(View)))
            {
                View view = (View)e;
                // Views without a level are left out of both lists, which keeps the two in step.
                if (view.GenLevel == null)
                    continue;
                m_ViewIds.Add(view.Id);
                this.ViewsList.Items.Add(view.Name);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// компоненты
        /// </summary>
        private void InitializeComponent()
        {
            this.ViewsList = new CheckedListBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            base.SuspendLayout();
            this.ViewsList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ViewsList.CheckOnClick = true;
            this.ViewsList.Location = new Point(12, 12);
            this.ViewsList.Name = "ViewsList";
            this.ViewsList.Size = new Size(352, 309);
            this.ViewsList.TabIndex = 2;
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(98, 327);
            this.okButton.Name = StringDecoder.DecodeBase64Text("TwBLAA==");
            this.okButton.Size = new Size(80, 28);
            this.okButton.TabIndex = 3;
            this.okButton.Text = StringDecoder.DecodeBase64Text("TwBLAA==");
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OnOkButtonClick);
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(197, 328);
            this.cancelButton.Name = "Отмена";
            this.cancelButton.Size = new Size(82, 27);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Отмена";
            this.cancelButton.UseVisualStyleBackColor = true;
            base.AcceptButton = this.okButton;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.cancelButton;
            base.ClientSize = new Size(376, 367);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.ViewsList);
            this.Name = "CopyRoomsDlg";
            this.Text = StringDecoder.DecodeBase64Text("QwBvAHAAeQAgAHIAbwBvAG0AcwA=");
            base.ResumeLayout(false);
        }

        private void OnOkButtonClick(object sender, System.EventArgs e)
        {
            //запоминаем отмеченные виды
            this.SelectedViewIds.Clear();
            // CheckedIndices are positions in ViewsList, and they index m_ViewIds because both
            // lists were filled in one loop. The clear before the loop stops a second OK press
            // from adding ids twice.
            foreach (int index in this.ViewsList.CheckedIndices)
                this.SelectedViewIds.Add(m_ViewIds[index]);
        }
    }
}
