namespace BRIVINIX
{
    partial class frmMiembrosFiltro
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton rbCedula;
        private System.Windows.Forms.RadioButton rbFactura;
        private System.Windows.Forms.TextBox txtValor;
        private System.Windows.Forms.Button btnFiltrar;
        private System.Windows.Forms.Button btnSincronizarCuotas;
        private System.Windows.Forms.Button btnSyncFacturas;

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
            this.rbCedula = new System.Windows.Forms.RadioButton();
            this.rbFactura = new System.Windows.Forms.RadioButton();
            this.txtValor = new System.Windows.Forms.TextBox();
            this.btnFiltrar = new System.Windows.Forms.Button();
            this.btnSincronizarCuotas = new System.Windows.Forms.Button();
            this.btnSyncFacturas = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rbCedula
            // 
            this.rbCedula.Checked = true;
            this.rbCedula.Location = new System.Drawing.Point(12, 12);
            this.rbCedula.Name = "rbCedula";
            this.rbCedula.Size = new System.Drawing.Size(100, 20);
            this.rbCedula.TabIndex = 0;
            this.rbCedula.TabStop = true;
            this.rbCedula.Text = "Cédula";
            // 
            // rbFactura
            // 
            this.rbFactura.Location = new System.Drawing.Point(120, 12);
            this.rbFactura.Name = "rbFactura";
            this.rbFactura.Size = new System.Drawing.Size(100, 20);
            this.rbFactura.TabIndex = 1;
            this.rbFactura.Text = "Factura";
            // 
            // txtValor
            // 
            this.txtValor.Location = new System.Drawing.Point(12, 40);
            this.txtValor.Name = "txtValor";
            this.txtValor.Size = new System.Drawing.Size(208, 20);
            this.txtValor.TabIndex = 2;
            // 
            // btnFiltrar
            // 
            this.btnFiltrar.Location = new System.Drawing.Point(230, 30);
            this.btnFiltrar.Name = "btnFiltrar";
            this.btnFiltrar.Size = new System.Drawing.Size(75, 40);
            this.btnFiltrar.TabIndex = 3;
            this.btnFiltrar.Text = "Filtrar";
            this.btnFiltrar.UseVisualStyleBackColor = true;
            this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
            // 
            // btnSincronizarCuotas
            // 
            this.btnSincronizarCuotas.Location = new System.Drawing.Point(12, 80);
            this.btnSincronizarCuotas.Name = "btnSincronizarCuotas";
            this.btnSincronizarCuotas.Size = new System.Drawing.Size(140, 40);
            this.btnSincronizarCuotas.TabIndex = 4;
            this.btnSincronizarCuotas.Text = "Sincronizar Cuotas";
            this.btnSincronizarCuotas.UseVisualStyleBackColor = true;
            this.btnSincronizarCuotas.Click += new System.EventHandler(this.btnSincronizarCuotas_Click);
            // 
            // btnSyncFacturas
            // 
            this.btnSyncFacturas.Location = new System.Drawing.Point(165, 80);
            this.btnSyncFacturas.Name = "btnSyncFacturas";
            this.btnSyncFacturas.Size = new System.Drawing.Size(140, 40);
            this.btnSyncFacturas.TabIndex = 5;
            this.btnSyncFacturas.Text = "Sincronizar Facturas WMS";
            this.btnSyncFacturas.UseVisualStyleBackColor = true;
            this.btnSyncFacturas.Click += new System.EventHandler(this.btnSyncFacturas_Click);
            // 
            // frmMiembrosFiltro
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ClientSize = new System.Drawing.Size(320, 132);
            this.Controls.Add(this.rbCedula);
            this.Controls.Add(this.rbFactura);
            this.Controls.Add(this.txtValor);
            this.Controls.Add(this.btnFiltrar);
            this.Controls.Add(this.btnSincronizarCuotas);
            this.Controls.Add(this.btnSyncFacturas);
            this.Name = "frmMiembrosFiltro";
            this.Text = "Filtro";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
