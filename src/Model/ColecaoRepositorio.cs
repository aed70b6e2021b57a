/*
 * Keeps repositories with unique names and unique root paths, and compares them file by file
 * through relative paths and SHA-256 hashes. EquipararArquivosRepositorios merges all relative
 * paths and gives each repository a placeholder for the paths it lacks. The divergence and
 * copy-source methods then read one entry per repository for each path, so that step comes first.
 * Copy sources are absolute paths of files that have exactly one version among the repositories
 * holding them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace CompararRepositorios.Model
{
    public class ColecaoRepositorio
    {
        public List<Repositorio> Repositorios;

        public ColecaoRepositorio()
        {
            this.Repositorios = new List<Repositorio>();
        }

        public void AdicionarRepositorio(string NomeRepositorio, string DiretorioRaiz)
        {
            // Both checks use exact, case-sensitive string equality, so "C:\r" and "C:\r\" count
            // as different roots.
            if (ExisteRepositorioComNomeEspecificado(NomeRepositorio))
            {
                throw new Exception("Não é permitido ter repositórios com o mesmo nome. Já existe um repositório com o nome " + NomeRepositorio);
            }

            if (ExisteRepositorioComDiretorioRaizEspecificado(DiretorioRaiz))
            {
                throw new Exception("Não é permitido ter repositórios com o mesmo diretório raiz. Já existe um repositório apontando para " + DiretorioRaiz);
            }
            Repositorios.Add(new Repositorio(NomeRepositorio, DiretorioRaiz));
        }

        private bool ExisteRepositorioComNomeEspecificado(string Nome)
        {
            return this.Repositorios.Exists(x => x.Nome == Nome);
        }

        private bool ExisteRepositorioComDiretorioRaizEspecificado(string DiretorioRaiz)
        {
            return this.Repositorios.Exists(x => x.DiretorioRaiz == DiretorioRaiz);
        }

        public void ExcluirRepositorio(string NomeRepositorio)
        {
            // Throws through GetRepositorio when the name is unknown, so nothing is removed.
            Repositorio repositorio = GetRepositorio(NomeRepositorio);
            this.Repositorios.Remove(repositorio);
        }

        public Repositorio GetRepositorio(string NomeRepositorio)
        {
            Repositorio repositorio = Repositorios.FirstOrDefault(
                (x) => x.Nome == NomeRepositorio
            );
            if (repositorio == null)
            {
                throw new Exception("Não existe um repositório com o nome especificado: " + NomeRepositorio);
            }
            return repositorio;
        }

        public List<string> NomesRepositorios()
        {
            // Builds a new list on each call, in insertion order.
            return this.Repositorios.ConvertAll<string>(x => x.Nome);
        }

        public void EquipararArquivosRepositorios()
        {
            List<string> arquivosMesclados = MesclarListaArquivos();

            foreach (Repositorio repositorio in this.Repositorios)
            {
                // Placeholders are added only for paths not already listed. ListarArquivos
                // includes earlier placeholders, so running this again adds no duplicates.
                repositorio.CatalogarArquivosFaltantes(arquivosMesclados);
            }
        }

        public List<string> MesclarListaArquivos()
        {
            List<String> arquivosMesclados = new List<string>();
            foreach (Repositorio repositorio in this.Repositorios)
            {
                // Union drops duplicates and keeps first-seen order: A {\a.cs, \b.cs} and B
                // {\b.cs, \c.cs} merge to {\a.cs, \b.cs, \c.cs}. Paths compare case-sensitively.
                arquivosMesclados = arquivosMesclados.Union(repositorio.ListarArquivos()).ToList();
            }
            return arquivosMesclados;
        }

        public List<String> ListarArquivosDivergentes()
        {
            List<String> listaArquivos = new List<string>();
            foreach (string arquivo in MesclarListaArquivos())
            {
                if (ArquivoDivergenteEntreRepositorios(arquivo))
                {
                    listaArquivos.Add(arquivo);
                }
            }
            return listaArquivos;
        }

        public bool ArquivoDivergenteEntreRepositorios(string arquivo)
        {
            // Comparing neighbours is enough: if every adjacent pair of hashes is equal, all of
            // them are. With fewer than two repositories the loop never runs and the file counts
            // as equal. A placeholder's empty hash differs from any real one, so a file missing
            // somewhere is divergent. Every repository needs an entry for the path.
            for (int posicao = 0; posicao < this.Repositorios.Count-1; posicao++)
            {
                DadosArquivoDTO dadosArquivo1 = this.Repositorios[posicao].GetDadosArquivo(arquivo);
                DadosArquivoDTO dadosArquivo2 = this.Repositorios[posicao + 1].GetDadosArquivo(arquivo);
                if (dadosArquivo1.SHA256 != dadosArquivo2.SHA256)
                {
                    return true;
                }
            }
            return false;
        }

        public List<string> ArquivosBaseParaCopia()
        {
            List<String> arquivosDivergentes = ListarArquivosDivergentes();
            List<string> arquivosBaseParaCopia = new List<string>();
            foreach (string arquivo in arquivosDivergentes)
            {
                if (ArquivoUnicoAusenteEmAlgumDiretorio(arquivo))
                {
                    arquivosBaseParaCopia.Add(BuscarCaminhoCompleto(arquivo));
                }                
            }
            return arquivosBaseParaCopia;
        }

        /// <summary>
        /// Returns true when the existing copies all share one hash and at least one repository has
        /// a placeholder. Example: A and B hold hash h1 and C lacks the file, so hashs is {h1} and
        /// ausente is true. If B held h2 instead, the two hashes would reject the file and nothing
        /// would be copied.
        /// </summary>
        private bool ArquivoUnicoAusenteEmAlgumDiretorio(string arquivo)
        {
            List<string> hashs = new List<string>();
            bool ausente = false;

            foreach (Repositorio repositorio in this.Repositorios)
            {
                DadosArquivoDTO dados = repositorio.GetDadosArquivo(arquivo);
                if (dados.SHA256 != "")
                {
                    if (!(hashs.Contains(dados.SHA256)))
                    {
                        hashs.Add(dados.SHA256);
                    }
                }
                else
                {
                    ausente = true;
                }

            }

            return hashs.Count == 1 && ausente;
        }

        private string BuscarCaminhoCompleto(string arquivo)
        {
            // Takes the first repository in list order that holds a real copy. It joins that
            // repository's root and the relative path by plain concatenation, matching how
            // LerDiretorio cut the root off.
            foreach (Repositorio repositorio in this.Repositorios)
            {
                DadosArquivoDTO dados = repositorio.GetDadosArquivo(arquivo);
                if (dados.SHA256 != "")
                {
                    return repositorio.DiretorioRaiz + arquivo;
                }
            }
            throw new Exception("Não foi possível encontrar um caminho válido para o caminho relativo " + arquivo);
        }

        public void CopiarArquivoParaDemaisRepositorios(string nomeRepositorio, string arquivo)
        {
            // The chosen repository must have an entry for the path, or CaminhoAbsolutoArquivo
            // throws before anything is copied.
            Repositorio repOrigem = GetRepositorio(nomeRepositorio);
            string caminhoAbsolutoBase = repOrigem.CaminhoAbsolutoArquivo(arquivo);
            foreach (Repositorio repositorio in this.Repositorios)
            {
                // A reference comparison skips the source. Each other repository maps the absolute
                // path to its own entry by suffix and overwrites its copy.
                if (repositorio != repOrigem)
                {
                    repositorio.CopiarArquivo(caminhoAbsolutoBase);
                }
            }
        }

    }
}
