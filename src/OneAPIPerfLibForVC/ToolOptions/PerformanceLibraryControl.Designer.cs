namespace OneAPIPerfLibForVC.ToolOptions
{
    partial class PerformanceLibraryControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelNoLibs;
        private DataGridViewEx dataGridView;
        private System.Windows.Forms.ComboBox comboPlatform;
        private System.Windows.Forms.Button btnResetToDef;
        private System.Windows.Forms.TextBox txtLatestLib;
        private System.Windows.Forms.Label lblPlatform;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.comboPlatform = new System.Windows.Forms.ComboBox();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.lblPlatform = new System.Windows.Forms.Label();
            this.btnResetToDef = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dataGridView = new DataGridViewEx();
            this.txtLatestLib = new System.Windows.Forms.TextBox();
            this.labelNoLibs = new System.Windows.Forms.Label();
            this.groupBox.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // comboPlatform
            // 
            this.comboPlatform.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPlatform.FormattingEnabled = true;
            this.comboPlatform.Location = new System.Drawing.Point(233, 8);
            this.comboPlatform.Margin = new System.Windows.Forms.Padding(2);
            this.comboPlatform.Name = "comboPlatform";
            this.comboPlatform.Size = new System.Drawing.Size(147, 21);
            this.comboPlatform.TabIndex = 1;
            this.comboPlatform.SelectedIndexChanged += new System.EventHandler(this.comboPlatform_SelectedIndexChanged);
            // 
            // groupBox
            // 
            this.groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox.Controls.Add(this.lblPlatform);
            this.groupBox.Controls.Add(this.btnResetToDef);
            this.groupBox.Controls.Add(this.panel1);
            this.groupBox.Location = new System.Drawing.Point(3, 3);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(392, 279);
            this.groupBox.TabIndex = 1;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "Performance Library and UMF versions to use with Visual C++";
            this.groupBox.Enter += new System.EventHandler(this.groupBox_Enter);
            // 
            // lblPlatform
            // 
            this.lblPlatform.Location = new System.Drawing.Point(17, 28);
            this.lblPlatform.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPlatform.Name = "lblPlatform";
            this.lblPlatform.Size = new System.Drawing.Size(152, 19);
            this.lblPlatform.TabIndex = 0;
            this.lblPlatform.Text = "Target Platform:";
            // 
            // btnResetToDef
            // 
            this.btnResetToDef.Location = new System.Drawing.Point(5, 251);
            this.btnResetToDef.Margin = new System.Windows.Forms.Padding(2);
            this.btnResetToDef.Name = "btnResetToDef";
            this.btnResetToDef.Size = new System.Drawing.Size(58, 22);
            this.btnResetToDef.TabIndex = 1;
            this.btnResetToDef.Text = "Reset All";
            this.btnResetToDef.UseVisualStyleBackColor = true;
            this.btnResetToDef.Click += new System.EventHandler(this.btnResetToDef_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtLatestLib);
            this.panel1.Controls.Add(this.dataGridView);
            this.panel1.Controls.Add(this.comboPlatform);
            this.panel1.Location = new System.Drawing.Point(5, 18);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(382, 228);
            this.panel1.TabIndex = 0;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridView.CausesValidation = false;
            this.dataGridView.ColumnHeadersHeight = 32;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Desktop;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridView.GridColor = System.Drawing.SystemColors.MenuBar;
            this.dataGridView.Location = new System.Drawing.Point(2, 35);
            this.dataGridView.Margin = new System.Windows.Forms.Padding(2);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 28;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.ShowCellErrors = false;
            this.dataGridView.ShowEditingIcon = false;
            this.dataGridView.ShowRowErrors = false;
            this.dataGridView.Size = new System.Drawing.Size(380, 154);
            this.dataGridView.TabIndex = 2;
            // 
            // txtLatestLib
            // 
            this.txtLatestLib.Location = new System.Drawing.Point(2, 195);
            this.txtLatestLib.Margin = new System.Windows.Forms.Padding(2);
            this.txtLatestLib.Multiline = true;
            this.txtLatestLib.Name = "txtLatestLib";
            this.txtLatestLib.ReadOnly = true;
            this.txtLatestLib.Size = new System.Drawing.Size(380, 33);
            this.txtLatestLib.TabIndex = 3;
            // 
            // labelNoLibs
            // 
            this.labelNoLibs.AutoSize = true;
            this.labelNoLibs.Location = new System.Drawing.Point(76, 116);
            this.labelNoLibs.Name = "labelNoLibs";
            this.labelNoLibs.Size = new System.Drawing.Size(278, 13);
            this.labelNoLibs.TabIndex = 5;
            this.labelNoLibs.Text = "There are no Intel oneAPI Performance Libraries installed.";
            this.labelNoLibs.Visible = false;
            // 
            // PerformanceLibraryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Controls.Add(this.labelNoLibs);
            this.Controls.Add(this.groupBox);
            this.Name = "PerformanceLibraryControl";
            this.Size = new System.Drawing.Size(398, 285);
            this.Load += new System.EventHandler(this.PerformanceLibraryControl_Load);
            this.groupBox.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
