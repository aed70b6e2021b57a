/*
 * Exercises ColecaoRepositorio and Repositorio against real files on disk. Each test writes small
 * trees under a random temporary folder, one subfolder per copy, and loads them through Comparar.
 * It then checks the divergence lists, file contents and the Compile entries of csproj files,
 * which it reads back as XML. xUnit builds a new instance for each test, so the constructor and
 * Dispose give every test its own fresh folder and remove it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using CompararRepositorios.Model;
using Xunit;

namespace CompararRepositorios.Tests
{
    /// <summary>
    /// Each job called the way JanelaPrincipal and JanelaAcao call it, on small trees written under
    /// a temporary folder: raiz/A, raiz/B, ... are the copies.
    /// </summary>
    public class ColecaoRepositorioTests : IDisposable
    {
        /// <summary>
        /// Random name per instance, so tests running one after another or side by side never see
        /// each other's files.
        /// </summary>
        private readonly string raiz = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ColecaoRepositorioTests()
        {
            Directory.CreateDirectory(raiz);
        }

        public void Dispose()
        {
            Directory.Delete(raiz, true);
        }

        /// <summary>
        /// Prefixes every part with the platform separator, so Rel("sub", "so.txt") gives
        /// "/sub/so.txt" on Unix or "\sub\so.txt" on Windows. This leading-separator form is the
        /// relative key the model is asserted to accept and list.
        /// </summary>
        private static string Rel(params string[] partes)
        {
            return string.Concat(partes.Select(x => Path.DirectorySeparatorChar + x));
        }

        /// <summary>
        /// Creates any missing parent folders first. It returns the copy's root rather than the
        /// file path, so the result can be handed straight to AdicionarRepositorio or combined
        /// again with the relative path.
        /// </summary>
        private string Escrever(string copia, string caminho, string texto)
        {
            string arquivo = Path.Combine(raiz, copia, caminho);
            Directory.CreateDirectory(Path.GetDirectoryName(arquivo));
            File.WriteAllText(arquivo, texto);
            return Path.Combine(raiz, copia);
        }

        /// <summary>
        /// Builds a minimal project with no XML namespace, one Compile item per argument in the
        /// given order. The values are inserted unescaped.
        /// </summary>
        private static string Projeto(params string[] includes)
        {
            return "<Project><ItemGroup>"
                + string.Concat(includes.Select(x => "<Compile Include=\"" + x + "\" />"))
                + "</ItemGroup></Project>";
        }

        /// <summary>
        /// Returns the Include attributes in document order, so assertions on it check the order of
        /// entries as well as their presence.
        /// </summary>
        private string[] Includes(string copia, string projeto)
        {
            XmlDocument documento = new XmlDocument();
            documento.Load(Path.Combine(raiz, copia, projeto));
            return documento.GetElementsByTagName("Compile").Cast<XmlElement>()
                .Select(x => x.GetAttribute("Include")).ToArray();
        }

        /// <summary>
        /// The copy name doubles as its folder name under raiz. EquipararArquivosRepositorios runs
        /// once, after all copies are added, because the divergence and missing-file checks below
        /// depend on every copy being known.
        /// </summary>
        private ColecaoRepositorio Comparar(params string[] copias)
        {
            ColecaoRepositorio colecao = new ColecaoRepositorio();
            foreach (string copia in copias)
            {
                colecao.AdicionarRepositorio(copia, Path.Combine(raiz, copia));
            }
            colecao.EquipararArquivosRepositorios();
            return colecao;
        }

        [Fact]
        public void AdicionarLeAArvoreERecusaNomeOuRaizRepetidos()
        {
            string a = Escrever("A", "Proj/a.cs", "abc");
            ColecaoRepositorio colecao = new ColecaoRepositorio();
            colecao.AdicionarRepositorio("A", a);

            // Looked up by the relative key. The test expects the 3-byte size and the hex SHA-256
            // digest of the text written.
            DadosArquivoDTO dados = colecao.GetRepositorio("A").GetDadosArquivo(Rel("Proj", "a.cs"));
            Assert.Equal(3, dados.TamanhoBytes);
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", dados.SHA256);
            // After A is added, reusing its name with a different root fails, and so does reusing
            // its root under a new name. A missing folder raises some IOException subtype. Single
            // then shows that none of the failed calls left an entry behind.
            Assert.Contains("mesmo nome", Assert.Throws<Exception>(() => colecao.AdicionarRepositorio("A", raiz)).Message);
            Assert.Contains("mesmo diretório raiz", Assert.Throws<Exception>(() => colecao.AdicionarRepositorio("B", a)).Message);
            Assert.ThrowsAny<IOException>(() => colecao.AdicionarRepositorio("C", Path.Combine(raiz, "nada")));
            Assert.Single(colecao.Repositorios);
        }

        [Fact]
        public void CompararListaAlteradosEFaltantesMasNaoIguais()
        {
            Escrever("A", "igual.txt", "x");
            Escrever("B", "igual.txt", "x");
            Escrever("A", "mudou.txt", "A");
            Escrever("B", "mudou.txt", "BB");
            Escrever("A", "sub/so.txt", "so em A");

            ColecaoRepositorio colecao = Comparar("A", "B");

            // Sorted because listing order is not part of the contract. igual.txt is absent
            // because both copies hold the same bytes.
            Assert.Equal(new[] { Rel("mudou.txt"), Rel("sub", "so.txt") }, colecao.ListarArquivosDivergentes().OrderBy(x => x));
            // Once equalized, B holds an entry even for a file it lacks. The entry has size 0 and
            // Existe false.
            DadosArquivoDTO faltante = colecao.GetRepositorio("B").GetDadosArquivo(Rel("sub", "so.txt"));
            Assert.Equal(0, faltante.TamanhoBytes);
            Assert.False(faltante.Existe);
        }

        [Fact]
        public void ExcluirTiraACopiaDaComparacao()
        {
            Escrever("A", "a.txt", "1");
            Escrever("B", "a.txt", "2");
            Escrever("C", "a.txt", "1");
            ColecaoRepositorio colecao = Comparar("A", "B", "C");

            // Equalizing again after removal leaves only A and C, which agree, so nothing
            // diverges. Removing B a second time then throws.
            colecao.ExcluirRepositorio("B");
            colecao.EquipararArquivosRepositorios();

            Assert.Empty(colecao.ListarArquivosDivergentes());
            Assert.Throws<Exception>(() => colecao.ExcluirRepositorio("B"));
        }

        [Fact]
        public void VisualizarAchaOArquivoNasDuasPrimeirasCopias()
        {
            Escrever("A", "a.txt", "1");
            Escrever("B", "a.txt", "2");
            ColecaoRepositorio colecao = Comparar("A", "B");

            // Repositorios keeps insertion order, so index 0 is A and index 1 is B. An unknown
            // relative path throws instead of returning a path.
            Assert.Equal(Path.Combine(raiz, "A", "a.txt"), colecao.Repositorios[0].CaminhoAbsolutoArquivo(Rel("a.txt")));
            Assert.Equal(Path.Combine(raiz, "B", "a.txt"), colecao.Repositorios[1].CaminhoAbsolutoArquivo(Rel("a.txt")));
            Assert.Throws<Exception>(() => colecao.Repositorios[0].CaminhoAbsolutoArquivo(Rel("nada.txt")));
        }

        [Fact]
        public void CopiarDeCopiaParaAsDemaisERegistraNoCsprojEmOrdem()
        {
            Escrever("A", "P/P.csproj", Projeto("b.cs"));
            Escrever("A", "P/b.cs", "novo");
            Escrever("B", "P/P.csproj", Projeto("a.cs", "c.cs"));
            Escrever("C", "P/P.csproj", Projeto("b.cs"));
            Escrever("C", "P/b.cs", "velho");
            ColecaoRepositorio colecao = Comparar("A", "B", "C");

            colecao.CopiarArquivoParaDemaisRepositorios("A", Rel("P", "b.cs"));

            Assert.Equal("novo", File.ReadAllText(Path.Combine(raiz, "B", "P", "b.cs")));
            Assert.Equal("novo", File.ReadAllText(Path.Combine(raiz, "C", "P", "b.cs")));
            Assert.True(colecao.GetRepositorio("B").GetDadosArquivo(Rel("P", "b.cs")).Existe);
            // The model's own state is updated by the copy itself, with no new call to
            // EquipararArquivosRepositorios.
            Assert.DoesNotContain(Rel("P", "b.cs"), colecao.ListarArquivosDivergentes());
            Assert.Equal(new[] { "a.cs", "b.cs", "c.cs" }, Includes("B", "P/P.csproj"));
            Assert.Equal(new[] { "b.cs" }, Includes("C", "P/P.csproj"));
        }

        [Fact]
        public void AdicionarFaltantesCopiaERegistraNoCsproj()
        {
            Escrever("A", "P/P.csproj", Projeto("a.cs", "novo.cs"));
            Escrever("A", "P/novo.cs", "novo");
            Escrever("A", "P/so.txt", "P");
            // XML comments before and inside ItemGroup, so the Compile items must be found past
            // comment nodes.
            Escrever("B", "P/P.csproj", Projeto("a.cs").Replace("<ItemGroup>", "<!-- c --><ItemGroup><!-- c -->"));
            // C contributes the only root-level so.txt, so files to copy can come from different
            // copies.
            Escrever("C", "so.txt", "raiz");
            ColecaoRepositorio colecao = Comparar("A", "B", "C");
            Repositorio destino = colecao.GetRepositorio("B");
            Assert.True(destino.PossuiArquivosFaltantes());

            destino.CopiarArquivosFaltantes(colecao.ArquivosBaseParaCopia());

            Assert.Equal("novo", File.ReadAllText(Path.Combine(raiz, "B", "P", "novo.cs")));
            Assert.Equal("raiz", File.ReadAllText(Path.Combine(raiz, "B", "so.txt")));
            Assert.Equal(new[] { "a.cs", "novo.cs" }, Includes("B", "P/P.csproj"));
            Assert.False(destino.PossuiArquivosFaltantes());
        }

        [Fact]
        public void RegrasDeDivergenciaEDeBaseParaCopia()
        {
            Escrever("A", "ultimo.txt", "1");
            Escrever("B", "ultimo.txt", "1");
            Escrever("C", "ultimo.txt", "2");
            Escrever("A", "duas.txt", "1");
            Escrever("B", "duas.txt", "2");
            Escrever("A", "uma.txt", "1");
            Escrever("B", "uma.txt", "1");
            ColecaoRepositorio colecao = Comparar("A", "B", "C");

            // A and B agree while C differs, so the file still counts as divergent when the odd
            // one out is the last copy.
            Assert.True(colecao.ArquivoDivergenteEntreRepositorios(Rel("ultimo.txt")));
            // ultimo.txt and duas.txt differ between copies, so only uma.txt qualifies, and its
            // absolute path points into A.
            Assert.Equal(new[] { Path.Combine(raiz, "A", "uma.txt") }, colecao.ArquivosBaseParaCopia());
            colecao.GetRepositorio("C").CopiarArquivosFaltantes(colecao.ArquivosBaseParaCopia());
            Assert.True(File.Exists(Path.Combine(raiz, "C", "uma.txt")));
            // Divergent files are left out of the bulk copy even for a copy that lacks them.
            Assert.False(File.Exists(Path.Combine(raiz, "C", "duas.txt")));
        }
        [Fact]
        public void LeituraECopiaNosCasosDeBorda()
        {
            // Escrever returns the copy root, so the relative path is combined again to reach the
            // file itself.
            string bloqueado = Path.Combine(Escrever("A", "P/bloqueado.txt", "1"), "P", "bloqueado.txt");
            File.SetAttributes(bloqueado, FileAttributes.ReadOnly);
            Escrever("B", "P/bloqueado.txt", "1");
            Escrever("A", "P/obj/lixo.txt", "A");
            Escrever("B", "P/obj/lixo.txt", "BB");
            Escrever("A", ".gitignore", "raiz");
            Escrever("B", ".gitignore", "raiz");
            Escrever("A", "src/.gitignore", "src-A");
            Escrever("B", "src/.gitignore", "src-B");
            Escrever("A", "P/P.csproj", Projeto("Janela.cs", "MinhaJanela.cs"));
            Escrever("A", "P/MinhaJanela.cs", "minha");
            Escrever("B", "P/P.csproj", Projeto("Janela.cs"));
            ColecaoRepositorio colecao;
            // The comparison runs while another read-sharing handle is open on a read-only file,
            // so reading must succeed in that state.
            using (File.Open(bloqueado, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                colecao = Comparar("A", "B");
            }

            // Files under obj differ here but are expected to be left out of the divergence list.
            Assert.DoesNotContain(Rel("P", "obj", "lixo.txt"), colecao.ListarArquivosDivergentes());
            colecao.CopiarArquivoParaDemaisRepositorios("A", Rel("src", ".gitignore"));
            colecao.CopiarArquivoParaDemaisRepositorios("A", Rel("P", "MinhaJanela.cs"));
            // Copying src/.gitignore must not touch the root file of the same name.
            Assert.Equal("raiz", File.ReadAllText(Path.Combine(raiz, "B", ".gitignore")));
            Assert.Equal("src-A", File.ReadAllText(Path.Combine(raiz, "B", "src", ".gitignore")));
            // MinhaJanela.cs gets its own entry even though an existing entry, Janela.cs, is the
            // end of its name.
            Assert.Equal(new[] { "Janela.cs", "MinhaJanela.cs" }, Includes("B", "P/P.csproj"));
        }
    }
}
