namespace CompararRepositorios.Janelas
{
    partial class JanelaAcao
    {
        private System.ComponentModel.IContainer components = null;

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
            this.nomeArquivo = new System.Windows.Forms.Label();
            this.labelCopiarDe = new System.Windows.Forms.Label();
            this.comboCopiarDe = new System.Windows.Forms.ComboBox();
            this.botaoCopiarDe = new System.Windows.Forms.Button();
            this.labelAdicionar = new System.Windows.Forms.Label();
            this.comboAdicionarFaltantes = new System.Windows.Forms.ComboBox();
            this.botaoAdicionarFaltantes = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // nomeArquivo
            // 
            this.nomeArquivo.AutoSize = true;
            this.nomeArquivo.Location = new System.Drawing.Point(21, 16);
            this.nomeArquivo.Name = "nomeArquivo";
            this.nomeArquivo.Size = new System.Drawing.Size(46, 13);
            this.nomeArquivo.TabIndex = 0;
            this.nomeArquivo.Text = "Arquivo:";
            // 
            // labelCopiarDe
            // 
            this.labelCopiarDe.AutoSize = true;
            this.labelCopiarDe.Location = new System.Drawing.Point(21, 42);
            this.labelCopiarDe.Name = "labelCopiarDe";
            this.labelCopiarDe.Size = new System.Drawing.Size(55, 13);
            this.labelCopiarDe.TabIndex = 1;
            this.labelCopiarDe.Text = "Copiar de:";
            // 
            // comboCopiarDe
            // 
            this.comboCopiarDe.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCopiarDe.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.comboCopiarDe.FormattingEnabled = true;
            this.comboCopiarDe.Location = new System.Drawing.Point(82, 39);
            this.comboCopiarDe.Name = "comboCopiarDe";
            this.comboCopiarDe.Size = new System.Drawing.Size(176, 21);
            this.comboCopiarDe.TabIndex = 2;
            // 
            // botaoCopiarDe
            // 
            this.botaoCopiarDe.Location = new System.Drawing.Point(264, 39);
            this.botaoCopiarDe.Name = "botaoCopiarDe";
            this.botaoCopiarDe.Size = new System.Drawing.Size(67, 21);
            this.botaoCopiarDe.TabIndex = 3;
            this.botaoCopiarDe.Text = "Copiar";
            this.botaoCopiarDe.UseVisualStyleBackColor = true;
            this.botaoCopiarDe.Click += new System.EventHandler(this.botaoCopiarDe_Click);
            // 
            // labelAdicionar
            // 
            this.labelAdicionar.AutoSize = true;
            this.labelAdicionar.Location = new System.Drawing.Point(21, 71);
            this.labelAdicionar.Name = "labelAdicionar";
            this.labelAdicionar.Size = new System.Drawing.Size(157, 13);
            this.labelAdicionar.TabIndex = 4;
            this.labelAdicionar.Text = "Adicionar arquivos faltantes em:";
            // 
            // comboAdicionarFaltantes
            // 
            this.comboAdicionarFaltantes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAdicionarFaltantes.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.comboAdicionarFaltantes.FormattingEnabled = true;
            this.comboAdicionarFaltantes.Location = new System.Drawing.Point(184, 68);
            this.comboAdicionarFaltantes.Name = "comboAdicionarFaltantes";
            this.comboAdicionarFaltantes.Size = new System.Drawing.Size(176, 21);
            this.comboAdicionarFaltantes.TabIndex = 5;
            // 
            // botaoAdicionarFaltantes
            // 
            this.botaoAdicionarFaltantes.Location = new System.Drawing.Point(366, 68);
            this.botaoAdicionarFaltantes.Name = "botaoAdicionarFaltantes";
            this.botaoAdicionarFaltantes.Size = new System.Drawing.Size(67, 21);
            this.botaoAdicionarFaltantes.TabIndex = 6;
            this.botaoAdicionarFaltantes.Text = "Adicionar";
            this.botaoAdicionarFaltantes.UseVisualStyleBackColor = true;
            this.botaoAdicionarFaltantes.Click += new System.EventHandler(this.botaoAdicionarFaltantes_Click);
            // 
            // JanelaAcao
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(462, 114);
            this.Controls.Add(this.botaoAdicionarFaltantes);
            this.Controls.Add(this.comboAdicionarFaltantes);
            this.Controls.Add(this.labelAdicionar);
            this.Controls.Add(this.botaoCopiarDe);
            this.Controls.Add(this.comboCopiarDe);
            this.Controls.Add(this.labelCopiarDe);
            this.Controls.Add(this.nomeArquivo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JanelaAcao";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ação";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label nomeArquivo;
        private System.Windows.Forms.Label labelCopiarDe;
        private System.Windows.Forms.ComboBox comboCopiarDe;
        private System.Windows.Forms.Button botaoCopiarDe;
        private System.Windows.Forms.Label labelAdicionar;
        private System.Windows.Forms.ComboBox comboAdicionarFaltantes;
        private System.Windows.Forms.Button botaoAdicionarFaltantes;
    }
}
