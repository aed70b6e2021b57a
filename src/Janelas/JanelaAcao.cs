/*
 * Lets the user act on a set of files from one dialog. The first action copies each file from a
 * chosen repository to every other repository in the collection. The second fills one chosen
 * repository with its missing files. Both buttons refuse to run when nothing is selected, report
 * success or the exception message, and close the dialog only on success.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CompararRepositorios.Model;

namespace CompararRepositorios.Janelas
{
    public partial class JanelaAcao : Form
    {
        private string[] arquivos;

        private ColecaoRepositorio colecaoRepositorio;

        public JanelaAcao(String[] arquivos, ColecaoRepositorio colecaoRepositorio)
        {
            InitializeComponent();
            this.arquivos = arquivos;
            this.colecaoRepositorio = colecaoRepositorio;
            comboCopiarDe.DataSource = colecaoRepositorio.NomesRepositorios();
            // Clearing the selection after binding makes the user choose, and lets the click
            // handlers detect "no choice" as index -1. Each combo gets its own new list from
            // NomesRepositorios, so the two selections stay independent.
            comboCopiarDe.SelectedIndex = -1;
            comboAdicionarFaltantes.DataSource = colecaoRepositorio.NomesRepositorios();
            comboAdicionarFaltantes.SelectedIndex = -1;
        }

        private void botaoCopiarDe_Click(object sender, EventArgs e)
        {
            if (comboCopiarDe.SelectedIndex == -1)
            {
                MessageBox.Show("Selecione um repositório de onde copiar o arquivo");
                return;
            }
            try
            {
                foreach (String arquivo in this.arquivos)
                {
                    // Files copied before an exception stay copied; the dialog then shows the
                    // error and stays open.
                    this.colecaoRepositorio.CopiarArquivoParaDemaisRepositorios(comboCopiarDe.Text,arquivo);
                }
                MessageBox.Show("Arquivos copiados com sucesso.");
                Close();
            }
            catch(Exception ex)
            {
                MessageBox.Show("Erro ao copiar o arquivo: " + ex.Message);
            }
        }

        private void botaoAdicionarFaltantes_Click(object sender, EventArgs e)
        {
            if (comboAdicionarFaltantes.SelectedIndex == -1)
            {
                MessageBox.Show("Selecione um repositório de onde copiar o arquivo");
                return;
            }
            Repositorio repositorio = this.colecaoRepositorio.GetRepositorio(comboAdicionarFaltantes.Text);
            // Missing entries are the placeholders added by CatalogarArquivosFaltantes, which
            // EquipararArquivosRepositorios runs for every repository.
            if (!repositorio.PossuiArquivosFaltantes())
            {
                MessageBox.Show("Não há arquivos faltantes para serem copiados.");
                return;
            }
            // Sources are computed across the whole collection; the repository uses only the ones
            // that match its own placeholders.
            List<String> caminhosAbsolutosBaseOrigem = this.colecaoRepositorio.ArquivosBaseParaCopia();

            try
            {
                repositorio.CopiarArquivosFaltantes(caminhosAbsolutosBaseOrigem);
                MessageBox.Show("Arquivos copiados com sucesso.");
                Close();
            }
            catch(Exception ex)
            {
                MessageBox.Show("Erro ao copiar os arquivos: " + ex.Message);
            }
        }
    }
}
