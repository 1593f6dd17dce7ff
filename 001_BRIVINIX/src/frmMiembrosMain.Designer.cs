namespace BRIVINIX
{
    partial class frmMiembrosMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnFiltro;
        private System.Windows.Forms.Button btn_generarArchivoBanco;
        private System.Windows.Forms.Button btnFacturaElectronica;
        private System.Windows.Forms.DataGridView dataGridView1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnFiltro = new System.Windows.Forms.Button();
            this.btn_generarArchivoBanco = new System.Windows.Forms.Button();
            this.btnFacturaElectronica = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnFiltro
            // 
            this.btnFiltro.Location = new System.Drawing.Point(12, 12);
            this.btnFiltro.Name = "btnFiltro";
            this.btnFiltro.Size = new System.Drawing.Size(75, 40);
            this.btnFiltro.TabIndex = 0;
            this.btnFiltro.Text = "Filtro";
            this.btnFiltro.UseVisualStyleBackColor = true;
            this.btnFiltro.Click += new System.EventHandler(this.btnFiltro_Click_1);
            // 
            // btn_generarArchivoBanco
            // 
            this.btn_generarArchivoBanco.Location = new System.Drawing.Point(110, 12);
            this.btn_generarArchivoBanco.Name = "btn_generarArchivoBanco";
            this.btn_generarArchivoBanco.Size = new System.Drawing.Size(75, 40);
            this.btn_generarArchivoBanco.TabIndex = 1;
            this.btn_generarArchivoBanco.Text = "Generar Archivo";
            this.btn_generarArchivoBanco.UseVisualStyleBackColor = true;
            this.btn_generarArchivoBanco.Click += new System.EventHandler(this.btn_generarArchivoBanco_Click);
            // 
            // btnFacturaElectronica
            // 
            this.btnFacturaElectronica.Location = new System.Drawing.Point(208, 12);
            this.btnFacturaElectronica.Name = "btnFacturaElectronica";
            this.btnFacturaElectronica.Size = new System.Drawing.Size(75, 40);
            this.btnFacturaElectronica.TabIndex = 2;
            this.btnFacturaElectronica.Text = "Factura Electronica";
            this.btnFacturaElectronica.UseVisualStyleBackColor = true;
            this.btnFacturaElectronica.Click += new System.EventHandler(this.btnFacturaElectronica_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(13, 58);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(756, 359);
            this.dataGridView1.TabIndex = 3;
            // 
            // frmMiembrosMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ClientSize = new System.Drawing.Size(803, 450);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.btnFacturaElectronica);
            this.Controls.Add(this.btn_generarArchivoBanco);
            this.Controls.Add(this.btnFiltro);
            this.Name = "frmMiembrosMain";
            this.Text = "Factura Electronica Miembros Brivinix";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
