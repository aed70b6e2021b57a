/*
 * Main window that keeps a list of repositories, compares them, and shows each file they disagree
 * on with its size in every repository. Adding goes through the AdicionarRepositorio dialog into
 * both the shared ColecaoRepositorio and the upper grid. Deleting removes from both and refreshes
 * the comparison. CompararRepositorios rebuilds the lower grid from a new DataTable each time, and
 * the view and action handlers read file names back from its Arquivo column.
 */
using CompararRepositorios.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace CompararRepositorios
{
    public class JanelaPrincipal : Form
    {
        /// <summary>
        /// One collection lives for the window's lifetime and is also passed to JanelaAcao. The
        /// Nome column of tabelaRepositorios mirrors it by repository name.
        /// </summary>
        private ColecaoRepositorio colecao;

        private IContainer components = null;
        private GroupBox painelCompararRepositorios;
        private FolderBrowserDialog folderBrowserDialog1;
        private SaveFileDialog saveFileDialog1;
        private Button botaoCompararDiretorios;
        private Button botaoExcluirRepositorio;
        private Button botaoAdicionarRepositorio;
        private DataGridView tabelaRepositorios;
        private DataGridViewTextBoxColumn Nome;
        private DataGridViewTextBoxColumn Caminho;
        private GroupBox groupBox2;
        private DataGridView tabelaDiferencas;
        private Panel panel1;
        private Button botaoAcao;
        private Button botaoVisualizar;

        public JanelaPrincipal()
        {
            this.InitializeComponent();
            this.colecao = new ColecaoRepositorio();
        }

        private void botaoAdicionarRepositorio_Click(object sender, EventArgs e)
        {
            Janelas.AdicionarRepositorio dialogo = new Janelas.AdicionarRepositorio();
            if (dialogo.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // The collection is updated first, so if that call throws, no grid row is
                    // added and the error only appears in a message box.
                    this.colecao.AdicionarRepositorio(dialogo.Nome, dialogo.Caminho);
                    this.tabelaRepositorios.Rows.Add(new string[] { dialogo.Nome, dialogo.Caminho });
                }
                catch (Exception erro)
                {
                    MessageBox.Show("Erro: " + erro.Message);
                }
            }
        }

        private void botaoExcluirRepositorio_Click(object sender, EventArgs e)
        {
            if (this.tabelaRepositorios.SelectedRows.Count == 0) return;
            foreach (DataGridViewRow linha in this.tabelaRepositorios.SelectedRows)
            {
                // The repository is looked up by the text in the Nome cell, so the grid and the
                // collection must use the same name. MultiSelect is off on this grid, so at most
                // one row is handled.
                string nome = linha.Cells["Nome"].Value.ToString();
                this.colecao.ExcluirRepositorio(nome);
                this.tabelaRepositorios.Rows.Remove(linha);
            }
            this.AtualizarTabelaDiferencas();
        }

        private void AtualizarTabelaDiferencas()
        {
            // No columns means no comparison has been shown yet, so there is nothing to refresh.
            if (this.tabelaDiferencas.Columns.Count == 0) return;
            this.tabelaDiferencas.DataSource = null;
            // With fewer than two repositories left the grid is only cleared, because
            // CompararRepositorios would show its warning instead.
            if (this.tabelaRepositorios.Rows.Count >= 2) this.CompararRepositorios();
        }

        private void botaoCompararDiretorios_Click(object sender, EventArgs e)
        {
            this.CompararRepositorios();
        }

        private void CompararRepositorios()
        {
            if (this.tabelaRepositorios.Rows.Count < 2)
            {
                MessageBox.Show("Adicione ao menos dois repositórios para comparar.");
                return;
            }
            // Runs on every comparison, before the repository names and divergent files are read
            // from the collection.
            this.colecao.EquipararArquivosRepositorios();

            DataTable tabela = new DataTable();
            tabela.Columns.Add("N.°", typeof(int));
            tabela.Columns.Add("Arquivo", typeof(string));
            // Filled in the same order as the repository columns, so the sizes added to each row
            // line up with the headers.
            List<Repositorio> listaRepositorios = new List<Repositorio>();
            foreach (string nome in this.colecao.NomesRepositorios())
            {
                tabela.Columns.Add(nome, typeof(string));
                listaRepositorios.Add(this.colecao.GetRepositorio(nome));
            }

            int numero = 0;
            // For example, with repositories A and B and one divergent file x.txt of 120 and 98
            // bytes, the row becomes 1, x.txt, "120", "98". Sizes are stored as text because those
            // columns are typed string.
            foreach (string nomeArquivo in this.colecao.ListarArquivosDivergentes())
            {
                numero += 1;
                List<object> valores = new List<object>();
                valores.Add(numero);
                valores.Add(nomeArquivo);
                foreach (Repositorio repo in listaRepositorios)
                {
                    DadosArquivoDTO dadosArquivo = repo.GetDadosArquivo(nomeArquivo);
                    valores.Add(dadosArquivo.TamanhoBytes.ToString());
                }
                tabela.Rows.Add(valores.ToArray());
            }

            this.tabelaDiferencas.DataSource = tabela;
            this.tabelaDiferencas.AutoResizeColumns();
        }

        private void botaoVisualizar_Click(object sender, EventArgs e)
        {
            this.Visualizar();
        }

        private void Visualizar()
        {
            if (this.tabelaDiferencas.SelectedRows.Count == 0)
            {
                MessageBox.Show("Sem linhas para exibir.");
                return;
            }
            // Only the first selected row is used, even when several rows are selected.
            int indiceLinha = this.tabelaDiferencas.SelectedRows[0].Index;
            string arquivo = this.tabelaDiferencas.Rows[indiceLinha].Cells["Arquivo"].Value.ToString();
            // Only the first two repositories in the collection are passed to the diff program,
            // whatever others are listed.
            string arquivo1 = this.colecao.Repositorios[0].CaminhoAbsolutoArquivo(arquivo);
            string arquivo2 = this.colecao.Repositorios[1].CaminhoAbsolutoArquivo(arquivo);
            this.AbrirExamDiff(arquivo1, arquivo2);
        }

        private void AbrirExamDiff(string arquivo1, string arquivo2)
        {
            // Usando o ProcessStartInfo class
            Process processo = new Process();
            ProcessStartInfo iniciador = new ProcessStartInfo();
            iniciador.FileName = Properties.Settings.Default.CaminhoExamDiff;
            // Each path is wrapped in double quotes so that a path with spaces reaches the program
            // as a single argument.
            iniciador.Arguments = "\"" + arquivo1 + "\" \"" + arquivo2 + "\"";
            processo.StartInfo = iniciador;
            // Start returns without waiting for the diff tool to exit; Dispose releases only this
            // process handle and leaves the viewer open.
            processo.Start();
            processo.Dispose();
        }

        private void botaoAcao_Click(object sender, EventArgs e)
        {
            string[] arquivosSelecionados = this.ArquivosSelecionados();
            if (arquivosSelecionados == null)
            {
                MessageBox.Show("Não há arquivo selecionado.");
                return;
            }
            Janelas.JanelaAcao janela = new Janelas.JanelaAcao(arquivosSelecionados, this.colecao);
            janela.ShowDialog(this);
            // The grid is rebuilt after the dialog closes so it matches the collection as the
            // dialog left it.
            this.CompararRepositorios();
        }

        private string[] ArquivosSelecionados()
        {
            // Returns null rather than an empty array when nothing is selected, and
            // botaoAcao_Click checks for that.
            if (this.tabelaDiferencas.SelectedRows.Count == 0) return null;
            string[] resultado = new string[this.tabelaDiferencas.SelectedRows.Count];
            for (int cont = 0; cont < resultado.Length; cont++)
            {
                int indiceLinha = this.tabelaDiferencas.SelectedRows[cont].Index;
                resultado[cont] =
                    this.tabelaDiferencas.Rows[indiceLinha].Cells["Arquivo"].Value.ToString();
            }
            return resultado;
        }

        private void tabelaDiferencas_DoubleClick(object sender, EventArgs e)
        {
            this.Visualizar();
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
        /// tabelaDiferencas keeps the default multi-row selection that ArquivosSelecionados reads,
        /// while tabelaRepositorios allows only one row at a time.
        /// </summary>
        private void InitializeComponent()
        {
            this.painelCompararRepositorios = new GroupBox();
            this.botaoCompararDiretorios = new Button();
            this.botaoExcluirRepositorio = new Button();
            this.botaoAdicionarRepositorio = new Button();
            this.tabelaRepositorios = new DataGridView();
            this.Nome = new DataGridViewTextBoxColumn();
            this.Caminho = new DataGridViewTextBoxColumn();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.saveFileDialog1 = new SaveFileDialog();
            this.groupBox2 = new GroupBox();
            this.tabelaDiferencas = new DataGridView();
            this.panel1 = new Panel();
            this.botaoAcao = new Button();
            this.botaoVisualizar = new Button();
            this.painelCompararRepositorios.SuspendLayout();
            ((ISupportInitialize)this.tabelaRepositorios).BeginInit();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize)this.tabelaDiferencas).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // painelCompararRepositorios
            // 
            this.painelCompararRepositorios.Controls.Add(this.botaoCompararDiretorios);
            this.painelCompararRepositorios.Controls.Add(this.botaoExcluirRepositorio);
            this.painelCompararRepositorios.Controls.Add(this.botaoAdicionarRepositorio);
            this.painelCompararRepositorios.Controls.Add(this.tabelaRepositorios);
            this.painelCompararRepositorios.Dock = DockStyle.Top;
            this.painelCompararRepositorios.Location = new Point(10, 10);
            this.painelCompararRepositorios.Name = "painelCompararRepositorios";
            this.painelCompararRepositorios.Padding = new Padding(8);
            this.painelCompararRepositorios.Size = new Size(859, 162);
            this.painelCompararRepositorios.TabIndex = 1;
            this.painelCompararRepositorios.TabStop = false;
            this.painelCompararRepositorios.Text = "Repositórios";
            // 
            // botaoCompararDiretorios
            // 
            this.botaoCompararDiretorios.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.botaoCompararDiretorios.Location = new Point(595, 130);
            this.botaoCompararDiretorios.Name = "botaoCompararDiretorios";
            this.botaoCompararDiretorios.Size = new Size(122, 20);
            this.botaoCompararDiretorios.TabIndex = 9;
            this.botaoCompararDiretorios.Text = "Comparar Repositórios";
            this.botaoCompararDiretorios.UseVisualStyleBackColor = true;
            this.botaoCompararDiretorios.Click += new EventHandler(this.botaoCompararDiretorios_Click);
            // 
            // botaoExcluirRepositorio
            // 
            this.botaoExcluirRepositorio.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.botaoExcluirRepositorio.Location = new Point(723, 130);
            this.botaoExcluirRepositorio.Name = "botaoExcluirRepositorio";
            this.botaoExcluirRepositorio.Size = new Size(49, 20);
            this.botaoExcluirRepositorio.TabIndex = 8;
            this.botaoExcluirRepositorio.Text = "Excluir";
            this.botaoExcluirRepositorio.UseVisualStyleBackColor = true;
            this.botaoExcluirRepositorio.Click += new EventHandler(this.botaoExcluirRepositorio_Click);
            // 
            // botaoAdicionarRepositorio
            // 
            this.botaoAdicionarRepositorio.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.botaoAdicionarRepositorio.Location = new Point(778, 130);
            this.botaoAdicionarRepositorio.Name = "botaoAdicionarRepositorio";
            this.botaoAdicionarRepositorio.Size = new Size(73, 20);
            this.botaoAdicionarRepositorio.TabIndex = 7;
            this.botaoAdicionarRepositorio.Text = "Adicionar";
            this.botaoAdicionarRepositorio.UseVisualStyleBackColor = true;
            this.botaoAdicionarRepositorio.Click += new EventHandler(this.botaoAdicionarRepositorio_Click);
            // 
            // tabelaRepositorios
            // 
            this.tabelaRepositorios.AllowUserToAddRows = false;
            this.tabelaRepositorios.AllowUserToDeleteRows = false;
            this.tabelaRepositorios.BackgroundColor = Color.White;
            this.tabelaRepositorios.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tabelaRepositorios.Columns.AddRange(new DataGridViewColumn[] { this.Nome, this.Caminho });
            this.tabelaRepositorios.Dock = DockStyle.Top;
            this.tabelaRepositorios.Location = new Point(8, 21);
            this.tabelaRepositorios.MultiSelect = false;
            this.tabelaRepositorios.Name = "tabelaRepositorios";
            this.tabelaRepositorios.ReadOnly = true;
            this.tabelaRepositorios.RowHeadersVisible = false;
            this.tabelaRepositorios.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.tabelaRepositorios.Size = new Size(843, 103);
            this.tabelaRepositorios.TabIndex = 6;
            // 
            // Nome
            // 
            this.Nome.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Nome.HeaderText = "Nome";
            this.Nome.Name = "Nome";
            this.Nome.ReadOnly = true;
            this.Nome.Width = 60;
            // 
            // Caminho
            // 
            this.Caminho.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Caminho.HeaderText = "Caminho";
            this.Caminho.Name = "Caminho";
            this.Caminho.ReadOnly = true;
            this.Caminho.Width = 73;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tabelaDiferencas);
            this.groupBox2.Controls.Add(this.panel1);
            this.groupBox2.Dock = DockStyle.Fill;
            this.groupBox2.Location = new Point(10, 172);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new Padding(8);
            this.groupBox2.Size = new Size(859, 515);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Diferenças";
            // 
            // tabelaDiferencas
            // 
            this.tabelaDiferencas.AllowUserToAddRows = false;
            this.tabelaDiferencas.AllowUserToDeleteRows = false;
            this.tabelaDiferencas.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.tabelaDiferencas.BackgroundColor = Color.White;
            this.tabelaDiferencas.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tabelaDiferencas.Dock = DockStyle.Fill;
            this.tabelaDiferencas.Location = new Point(8, 21);
            this.tabelaDiferencas.Name = "tabelaDiferencas";
            this.tabelaDiferencas.ReadOnly = true;
            this.tabelaDiferencas.RowHeadersVisible = false;
            this.tabelaDiferencas.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.tabelaDiferencas.Size = new Size(843, 458);
            this.tabelaDiferencas.TabIndex = 6;
            this.tabelaDiferencas.DoubleClick += new EventHandler(this.tabelaDiferencas_DoubleClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.botaoAcao);
            this.panel1.Controls.Add(this.botaoVisualizar);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(8, 479);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(843, 28);
            this.panel1.TabIndex = 7;
            // 
            // botaoAcao
            // 
            this.botaoAcao.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.botaoAcao.Location = new Point(718, 4);
            this.botaoAcao.Name = "botaoAcao";
            this.botaoAcao.Size = new Size(43, 20);
            this.botaoAcao.TabIndex = 9;
            this.botaoAcao.Text = "Ação";
            this.botaoAcao.UseVisualStyleBackColor = true;
            this.botaoAcao.Click += new EventHandler(this.botaoAcao_Click);
            // 
            // botaoVisualizar
            // 
            this.botaoVisualizar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.botaoVisualizar.Location = new Point(767, 4);
            this.botaoVisualizar.Name = "botaoVisualizar";
            this.botaoVisualizar.Size = new Size(73, 20);
            this.botaoVisualizar.TabIndex = 8;
            this.botaoVisualizar.Text = "Visualizar";
            this.botaoVisualizar.UseVisualStyleBackColor = true;
            this.botaoVisualizar.Click += new EventHandler(this.botaoVisualizar_Click);
            // 
            // JanelaPrincipal
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(879, 697);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.painelCompararRepositorios);
            this.Name = "JanelaPrincipal";
            this.Padding = new Padding(10);
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Comparar Diretórios";
            this.painelCompararRepositorios.ResumeLayout(false);
            ((ISupportInitialize)this.tabelaRepositorios).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((ISupportInitialize)this.tabelaDiferencas).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
