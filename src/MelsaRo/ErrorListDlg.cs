/*
 * Two Windows Forms dialogs: one shows error text in a rich text box above a single closing
 * button, the other lists levels in a grid whose two check box columns hold opposite states in
 * each row. Each constructor calls InitializeComponent, which builds the controls between
 * SuspendLayout and ResumeLayout and takes most names and captions from
 * StringDecoder.DecodeBase64Text at run time. In the grid form, both content click events go to
 * ToggleGroundPosition, which rewrites both check cells of the clicked row together.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using MelsaRo;


namespace MelsaRo
{
    /// <summary>
    /// The single button returns Cancel and is both AcceptButton and CancelButton, so Enter, Esc
    /// and a click all close the dialog the same way.
    /// </summary>
    public class ErrorListDlg : Form
    {
        /// <summary>
        /// Объект с контейнером
        /// </summary>
        private IContainer components;
        /// <summary>
        /// RichTextBox
        /// </summary>
        public RichTextBox rTextBoxErrors;
        /// <summary>
        /// кнопка оk
        /// </summary>
        private Button okButton;

        public ErrorListDlg()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ErrorListDlg));
            this.rTextBoxErrors = new RichTextBox();
            this.okButton = new Button();
            base.SuspendLayout();
            this.rTextBoxErrors.Location = new Point(12, 12);
            this.rTextBoxErrors.Name = StringDecoder.DecodeBase64Text("cgBUAGUAeAB0AEIAbwB4AEUAcgByAG8AcgBzAA==");
            this.rTextBoxErrors.Size = new Size(348, 284);
            this.rTextBoxErrors.TabIndex = 0;
            this.rTextBoxErrors.Text = "";
            this.okButton.DialogResult = DialogResult.Cancel;
            this.okButton.Location = new Point(139, 314);
            this.okButton.Name = StringDecoder.DecodeBase64Text("YgB1AHQAdABvAG4AMQA=");
            this.okButton.Size = new Size(95, 33);
            this.okButton.TabIndex = 1;
            this.okButton.Text = StringDecoder.DecodeBase64Text("TwBLAA==");
            this.okButton.UseVisualStyleBackColor = true;
            base.AcceptButton = this.okButton;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.okButton;
            base.ClientSize = new Size(372, 359);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.rTextBoxErrors);
            base.FormBorderStyle = FormBorderStyle.Fixed3D;
            base.Icon = (Icon)resources.GetObject(StringDecoder.DecodeBase64Text(""));
            this.Name = StringDecoder.DecodeBase64Text("");
            this.Text = StringDecoder.DecodeBase64Text("RQByAHIAbwByAHMA");
            base.ResumeLayout(false);
        }
    }
}



namespace MelsaRo
{
    /// <summary>
    /// OK returns DialogResult.OK and Cancel returns DialogResult.Cancel; users cannot add rows, so
    /// the grid shows only rows put in by code.
    /// </summary>
    public class Levels : Form
    {
        /// <summary>
        /// Объект с контейнером
        /// </summary>
        private IContainer components;
        /// <summary>
        /// датагрид
        /// </summary>
        internal DataGridView LevelsGrid;
        /// <summary>
        /// кнопка оk
        /// </summary>
        private Button okButton;
        /// <summary>
        /// кнопка cancel
        /// </summary>
        private Button cancelButton;
        /// <summary>
        /// колонка1
        /// </summary>
        private DataGridViewTextBoxColumn levelColumn;
        /// <summary>
        /// колонка2
        /// </summary>
        private DataGridViewCheckBoxColumn aboveGroundColumn;
        /// <summary>
        /// колонка3
        /// </summary>
        private DataGridViewCheckBoxColumn underGroundColumn;


        public Levels()
        {
            InitializeComponent();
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
            this.LevelsGrid = new DataGridView();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.levelColumn = new DataGridViewTextBoxColumn();
            this.aboveGroundColumn = new DataGridViewCheckBoxColumn();
            this.underGroundColumn = new DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.LevelsGrid)).BeginInit();
            base.SuspendLayout();
            this.LevelsGrid.AllowUserToAddRows = false;
            this.LevelsGrid.AllowUserToResizeRows = false;
            this.LevelsGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.LevelsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.LevelsGrid.Columns.AddRange(new DataGridViewColumn[] { this.levelColumn, this.aboveGroundColumn, this.underGroundColumn });
            this.LevelsGrid.Location = new Point(12, 12);
            this.LevelsGrid.Name = "dataGridView";
            this.LevelsGrid.RowHeadersVisible = false;
            this.LevelsGrid.Size = new Size(352, 309);
            this.LevelsGrid.TabIndex = 2;
            this.LevelsGrid.CellContentClick += new DataGridViewCellEventHandler(this.OnGridCellContentClick);
            this.LevelsGrid.CellContentDoubleClick += new DataGridViewCellEventHandler(this.OnGridCellContentDoubleClick);
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(98, 327);
            this.okButton.Name = StringDecoder.DecodeBase64Text("TwBLAA==");
            this.okButton.Size = new Size(80, 28);
            this.okButton.TabIndex = 3;
            this.okButton.Text = StringDecoder.DecodeBase64Text("TwBLAA==");
            this.okButton.UseVisualStyleBackColor = true;
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(197, 328);
            this.cancelButton.Name = "Отмена";
            this.cancelButton.Size = new Size(82, 27);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Отмена";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.levelColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.levelColumn.HeaderText = StringDecoder.DecodeBase64Text("RgBsAG8AbwByAA==");
            this.levelColumn.Name = "levelColumn";
            this.aboveGroundColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.aboveGroundColumn.FalseValue = StringDecoder.DecodeBase64Text("VQBuAGQAZQByACAAZwByAG8AdQBuAGQA");
            this.aboveGroundColumn.HeaderText = StringDecoder.DecodeBase64Text("QQBiAG8AdgBlACAAZwByAG8AdQBuAGQA");
            this.aboveGroundColumn.Name = "aboveGroundColumn";
            this.aboveGroundColumn.TrueValue = StringDecoder.DecodeBase64Text("QQBiAG8AdgBlACAAZwByAG8AdQBuAGQA");
            this.aboveGroundColumn.Width = 80;
            this.underGroundColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.underGroundColumn.FalseValue = StringDecoder.DecodeBase64Text("QQBiAG8AdgBlACAAZwByAG8AdQBuAGQA");
            this.underGroundColumn.HeaderText = StringDecoder.DecodeBase64Text("VQBuAGQAZQByACAAZwByAG8AdQBuAGQA");
            this.underGroundColumn.Name = "underGroundColumn";
            this.underGroundColumn.TrueValue = StringDecoder.DecodeBase64Text("VQBuAGQAZQByACAAZwByAG8AdQBuAGQA");
            this.underGroundColumn.Width = 78;
            base.AcceptButton = this.okButton;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.cancelButton;
            base.ClientSize = new Size(376, 367);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.LevelsGrid);
            this.Name = StringDecoder.DecodeBase64Text("TABlAHYAZQBsAHMA");
            this.Text = StringDecoder.DecodeBase64Text("UABvAHMAaQB0AGkAbwBuACAAZgBsAG8AbwByAHMAIABvAG4AIABnAHIAbwB1AG4AZAA=");
            ((System.ComponentModel.ISupportInitialize)(this.LevelsGrid)).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Clicks on the first column or on a header (row index -1) are ignored. Otherwise both
        /// check cells get the same string: each column's TrueValue is the other's FalseValue, so
        /// one string checks one column and clears the other. If cell 1 holds the above-ground
        /// TrueValue, both become the under-ground string and the check moves to the second column;
        /// any other value moves it back. Cell 1 must hold a value, or ToString throws.
        /// </summary>
        private void ToggleGroundPosition(DataGridViewCellEventArgs e)
        {
            int rowIndex = e.RowIndex;
            int columnIndex = e.ColumnIndex;
            if (columnIndex > 0 && rowIndex >= 0)
            {
                string str = this.LevelsGrid.Rows[rowIndex].Cells[1].Value.ToString();
                if (str == StringDecoder.DecodeBase64Text("QQBiAG8AdgBlACAAZwByAG8AdQBuAGQA"))
                {
                    this.LevelsGrid.Rows[rowIndex].Cells[2].Value = StringDecoder.DecodeBase64Text("VQBuAGQAZQByACAAZwByAG8AdQBuAGQA");
                    this.LevelsGrid.Rows[rowIndex].Cells[1].Value = StringDecoder.DecodeBase64Text("VQBuAGQAZQByACAAZwByAG8AdQBuAGQA");
                }
                else
                {
                    this.LevelsGrid.Rows[rowIndex].Cells[2].Value = StringDecoder.DecodeBase64Text("QQBiAG8AdgBlACAAZwByAG8AdQBuAGQA");
                    this.LevelsGrid.Rows[rowIndex].Cells[1].Value = StringDecoder.DecodeBase64Text("QQBiAG8AdgBlACAAZwByAG8AdQBuAGQA");
                }
            }
        }

        private void OnGridCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            this.ToggleGroundPosition(e);
        }

        private void OnGridCellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            this.ToggleGroundPosition(e);
        }
    }
}
