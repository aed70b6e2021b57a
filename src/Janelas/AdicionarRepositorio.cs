/*
 * Modal dialog that collects a repository name and a folder path for the main window. The Buscar
 * button fills the path box from a folder browser. Ok validates both fields, copies the trimmed
 * texts into Nome and Caminho, and closes with OK. Cancelar closes with Cancel through its
 * DialogResult. Nome and Caminho start as empty strings and change only on a valid Ok.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CompararRepositorios.Janelas
{
    public class AdicionarRepositorio : Form
    {
        private IContainer components = null;
        private Label label1;
        private Label label2;
        private TextBox nomeRepositorio;
        private TextBox caminhoRepositorio;
        private Button botaoBuscar;
        private FolderBrowserDialog DialogoPasta;
        private Button botaoOk;
        private Button botaoCancelar;

        public AdicionarRepositorio()
        {
            this.InitializeComponent();
            this.Nome = "";
            this.Caminho = "";
        }

        public string Nome { get; set; }
        public string Caminho { get; set; }

        private void botaoBuscar_Click(object sender, EventArgs e)
        {
            // If the folder browser is cancelled, the path box keeps whatever it already held.
            if (this.DialogoPasta.ShowDialog(this) == DialogResult.OK)
            {
                this.caminhoRepositorio.Text = this.DialogoPasta.SelectedPath;
            }
        }

        private void botaoOk_Click(object sender, EventArgs e)
        {
            // Text made only of spaces counts as empty, and the dialog stays open so the user can
            // correct it.
            if (this.nomeRepositorio.Text.Trim() == "")
            {
                MessageBox.Show("Digite um nome para o repositório.");
                return;
            }
            if (this.caminhoRepositorio.Text.Trim() == "")
            {
                MessageBox.Show("Digite o caminho do repositório.");
                return;
            }
            this.Nome = this.nomeRepositorio.Text.Trim();
            this.Caminho = this.caminhoRepositorio.Text.Trim();
            this.DialogResult = DialogResult.OK;
            this.Close();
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
            this.label1 = new Label();
            this.label2 = new Label();
            this.nomeRepositorio = new TextBox();
            this.caminhoRepositorio = new TextBox();
            this.botaoBuscar = new Button();
            this.DialogoPasta = new FolderBrowserDialog();
            this.botaoOk = new Button();
            this.botaoCancelar = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(23, 25);
            this.label1.Name = "label1";
            this.label1.Size = new Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Nome:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 51);
            this.label2.Name = "label2";
            this.label2.Size = new Size(51, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Caminho:";
            // 
            // nomeRepositorio
            // 
            this.nomeRepositorio.Location = new Point(67, 22);
            this.nomeRepositorio.Name = "nomeRepositorio";
            this.nomeRepositorio.Size = new Size(369, 20);
            this.nomeRepositorio.TabIndex = 2;
            // 
            // caminhoRepositorio
            // 
            this.caminhoRepositorio.Location = new Point(67, 48);
            this.caminhoRepositorio.Name = "caminhoRepositorio";
            this.caminhoRepositorio.Size = new Size(369, 20);
            this.caminhoRepositorio.TabIndex = 3;
            // 
            // botaoBuscar
            // 
            this.botaoBuscar.Location = new Point(442, 48);
            this.botaoBuscar.Name = "botaoBuscar";
            this.botaoBuscar.Size = new Size(52, 20);
            this.botaoBuscar.TabIndex = 4;
            this.botaoBuscar.Text = "Buscar";
            this.botaoBuscar.UseVisualStyleBackColor = true;
            this.botaoBuscar.Click += new EventHandler(this.botaoBuscar_Click);
            // 
            // botaoOk
            // 
            this.botaoOk.Location = new Point(464, 77);
            this.botaoOk.Name = "botaoOk";
            this.botaoOk.Size = new Size(30, 20);
            this.botaoOk.TabIndex = 5;
            this.botaoOk.Text = "Ok";
            this.botaoOk.UseVisualStyleBackColor = true;
            this.botaoOk.Click += new EventHandler(this.botaoOk_Click);
            // 
            // botaoCancelar
            // 
            this.botaoCancelar.DialogResult = DialogResult.Cancel;
            this.botaoCancelar.Location = new Point(399, 77);
            this.botaoCancelar.Name = "botaoCancelar";
            this.botaoCancelar.Size = new Size(59, 20);
            this.botaoCancelar.TabIndex = 6;
            this.botaoCancelar.Text = "Cancelar";
            this.botaoCancelar.UseVisualStyleBackColor = true;
            // 
            // AdicionarRepositorio
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(511, 111);
            this.Controls.Add(this.botaoCancelar);
            this.Controls.Add(this.botaoOk);
            this.Controls.Add(this.botaoBuscar);
            this.Controls.Add(this.caminhoRepositorio);
            this.Controls.Add(this.nomeRepositorio);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdicionarRepositorio";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Adicionar Repositório";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
