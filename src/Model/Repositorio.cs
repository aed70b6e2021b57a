/*
 * Builds a repository's file catalog from a directory tree and copies files into it. LerDiretorio
 * records every file outside obj folders with a root-relative path and a SHA-256 hash, and
 * CatalogarArquivosFaltantes adds empty-hash placeholders for paths that other repositories have.
 * The copy methods fill placeholders or overwrite files from absolute source paths, then refresh
 * the entry. For a newly added file they also insert its Compile or EmbeddedResource element, in
 * alphabetical position, into the nearest .csproj above the destination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Xml;

namespace CompararRepositorios.Model
{
    public class Repositorio
    {
        public string Nome { get; set; }

        public string DiretorioRaiz { get; set; }

        public List<DadosArquivoDTO> Arquivos { get; set; }

        public Repositorio(string Nome, string DiretorioRaiz)
        {
            this.Nome = Nome;
            this.DiretorioRaiz = DiretorioRaiz;
            this.Arquivos = new List<DadosArquivoDTO>();
            // The whole tree is scanned and hashed at once, so construction throws whatever
            // Directory.GetFiles throws, for example on a missing root.
            this.LerDiretorio();
        }

        public void LerDiretorio()
        {
            // Clearing first means a rescan replaces every entry, placeholders included, instead
            // of adding duplicates.
            this.Arquivos.Clear();
            String[] arquivos = Directory.GetFiles(this.DiretorioRaiz, "*.*", SearchOption.AllDirectories);
            foreach (string arq in arquivos)
            {
                // Any path with an obj folder segment at any depth is skipped, such as
                // "C:\r\App\obj\Debug\x.cs".
                if (!arq.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar))
                {
                    // Replace cuts every occurrence of the root text: root "C:\r" turns
                    // "C:\r\src\a.cs" into "\src\a.cs". The rest of the code joins that form back
                    // as DiretorioRaiz + path.
                    string caminhoRelativo = arq.Replace(this.DiretorioRaiz, "");
                    FileInfo fileInfo = new FileInfo(arq);
                    DadosArquivoDTO dadosArquivo = new DadosArquivoDTO
                    {
                        CaminhoRelativo = caminhoRelativo,
                        NomeArquivo = fileInfo.Name,
                        TamanhoBytes = fileInfo.Length,
                        UltimaModificacao = fileInfo.LastWriteTime,
                        SHA256 = CriarCodigoSHA256(fileInfo),
                        Existe = true
                    };
                    this.Arquivos.Add(dadosArquivo);
                }
            }
        }

        private string CriarCodigoSHA256(FileInfo fileInfo)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                try
                {
                    // Opened for reading only, so read-only files can be hashed.
                    FileStream readStream = fileInfo.OpenRead();
                    readStream.Position = 0;
                    byte[] bytes = sha256.ComputeHash(readStream);
                    StringBuilder builder = new StringBuilder();
                    for (int ix = 0; ix < bytes.Length; ++ix)
                    {
                        // Two lowercase hex digits per byte, so the 32-byte digest becomes a
                        // 64-character string that other methods compare as text.
                        builder.Append(bytes[ix].ToString("x2"));
                    }

                    readStream.Close();
                    return builder.ToString();
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }
        }

        public List<string> ListarArquivos()
        {
            return Arquivos.ConvertAll<string>(x => x.CaminhoRelativo);
        }

        public bool PossuiArquivosFaltantes()
        {
            // True when some placeholder from CatalogarArquivosFaltantes has not been filled yet.
            return Arquivos.Exists(x => x.Existe == false);
        }

        /**
         * Método para obter uma lista de arquivos que faltam no repositório,
         * mas que existem em ao menos um outro repositório de uma coleção     
         */
        public void CatalogarArquivosFaltantes(List<string> arquivosMesclados)
        {
            List<string> arquivosRepositorio = ListarArquivos();
            foreach (string arquivo in arquivosMesclados)
            {
                // arquivosRepositorio is read once before the loop; paths in arquivosMesclados are
                // unique after Union, so none is added twice.
                if (!arquivosRepositorio.Contains(arquivo))
                {
                    DadosArquivoDTO dados = new DadosArquivoDTO
                    {
                        CaminhoRelativo = arquivo,
                        NomeArquivo = Path.GetFileName(arquivo),
                        TamanhoBytes = 0,
                        UltimaModificacao = DateTime.MinValue,
                        SHA256 = "",
                        Existe = false
                    };
                    this.Arquivos.Add(dados);
                }
            }
        }

        public DadosArquivoDTO GetDadosArquivo(string caminhoRelativo)
        {
            // Exact, case-sensitive match; returns null when the path is not catalogued.
            return this.Arquivos.FirstOrDefault((x) => x.CaminhoRelativo == caminhoRelativo);
        }

        /// <summary>
        /// Returns null when no relative path ends the given path.
        /// </summary>
        public DadosArquivoDTO GetDadosArquivoCaminhoAbsoluto(string caminhoAbsoluto)
        {
            // The longest relative path that ends the absolute path wins, so "\x\a.cs" is not
            // taken for "\a.cs".
            return this.Arquivos.Where((x) => caminhoAbsoluto.EndsWith(x.CaminhoRelativo))
                .OrderByDescending((x) => x.CaminhoRelativo.Length).FirstOrDefault();
        }

        public string CaminhoAbsolutoArquivo(string caminhoRelativo)
        {
            if (GetDadosArquivo(caminhoRelativo)== null)
            {
                throw new Exception("Não existe um arquivo no repositório com o caminho relativo especificado: " + caminhoRelativo);
            }
            // A placeholder counts as an entry, so its path is returned even though no file is
            // there yet.
            return DiretorioRaiz + caminhoRelativo;
        }

        public void CopiarArquivosFaltantes(List<string> arquivosParaCopia)
        {
            foreach (DadosArquivoDTO dadosArquivo in Arquivos)
            {
                // Only placeholders are filled; existing files, even with different content, are
                // left alone.
                if (dadosArquivo.SHA256 == "")
                {
                    // The source's own entry is the longest relative path that ends it, so
                    // "\src\.gitignore" is not taken for "\.gitignore".
                    string arquivoOrigem = arquivosParaCopia.FirstOrDefault(x => x.EndsWith(dadosArquivo.CaminhoRelativo)
                        && GetDadosArquivoCaminhoAbsoluto(x) == dadosArquivo);
                    // A file with two versions elsewhere has no source and stays missing.
                    if (arquivoOrigem == null) continue;
                    string arquivoDestino = DiretorioRaiz + dadosArquivo.CaminhoRelativo;

                    // Copies first, then re-reads size, time and hash from the written file so
                    // later comparisons see the new content. Existe then turns true, so
                    // PossuiArquivosFaltantes stops counting the entry.
                    CopiarArquivo(arquivoOrigem, arquivoDestino);
                    FileInfo fileInfo = new FileInfo(arquivoDestino);
                    dadosArquivo.TamanhoBytes = fileInfo.Length;
                    dadosArquivo.UltimaModificacao = fileInfo.LastWriteTime;
                    dadosArquivo.SHA256 = CriarCodigoSHA256(fileInfo);
                    dadosArquivo.Existe = true;

                    // The project update comes last and uses both absolute paths to find each
                    // side's .csproj.
                    AtualizarArquivoConfiguracao(arquivoOrigem,arquivoDestino);
                }                
            }            
        }

        private void CopiarArquivo(string arquivoOrigem, string arquivoDestino)
        {
            FileInfo infoArquivoDestino = new FileInfo(arquivoDestino);
            // Creating the parent folder lets files in new subfolders be copied; File.Copy
            // overwrites an existing target.
            if (!infoArquivoDestino.Directory.Exists)
            {
                Directory.CreateDirectory(infoArquivoDestino.Directory.FullName);
            }
            File.Copy(arquivoOrigem, arquivoDestino, true);
        }

        public void AtualizarArquivoConfiguracao(string arquivoBaseOrigem, string arquivoBaseDestino)
        {
            FileInfo fileInfoOrigem = new FileInfo(arquivoBaseOrigem);
            FileInfo fileInfoDestino = new FileInfo(arquivoBaseDestino);

            // Each search starts in the file's folder and climbs toward the drive root.
            string arquivoCSProjOrigem = BuscarArquivoCsproj(fileInfoOrigem.Directory.FullName);
            string arquivoCSProjDestino = BuscarArquivoCsproj(fileInfoDestino.Directory.FullName);
            // Without a project on both sides there is nothing to update.
            if (arquivoCSProjOrigem == null || arquivoCSProjDestino == null)
            {
                return;
            }
            XmlDocument documentoXMLOrigem = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // project file.
            documentoXMLOrigem.XmlResolver = null;
            documentoXMLOrigem.Load(arquivoCSProjOrigem);
            XmlDocument documentoXMLDestino = new XmlDocument();
            documentoXMLDestino.XmlResolver = null;
            documentoXMLDestino.Load(arquivoCSProjDestino);
            XmlElement elementoCompile = ElementoCompile(documentoXMLOrigem, arquivoBaseOrigem);
            if (elementoCompile == null)
            {
                return;
            }
            // The destination group is the first ItemGroup holding a Compile element, even when
            // the element is an EmbeddedResource.
            XmlElement elementoItemGroup = ElementoItemGroup(documentoXMLDestino);
            if (elementoItemGroup == null)
            {
                return;
            }

            // ImportNode makes a deep copy owned by the destination document, which InsertBefore
            // and AppendChild require.
            XmlNode nodeClonado = documentoXMLDestino.ImportNode(elementoCompile, true);
            InserirElementoCompileOrdemAlfabetica(elementoItemGroup, nodeClonado);

            // With PreserveWhitespace off, Save writes the XML indented.
            documentoXMLDestino.PreserveWhitespace = false;

            // FileMode.Create truncates the project file before the whole document is written
            // back.
            FileStream fileStream = new FileStream(arquivoCSProjDestino, FileMode.Create);
            documentoXMLDestino.Save(fileStream);
            fileStream.Close();
        }

        public string BuscarArquivoCsproj(string diretorio)
        {
            string[] csproj = Directory.GetFiles(diretorio, "*.csproj", SearchOption.TopDirectoryOnly);
            if (csproj.Length == 0)
            {
                // FileInfo on a folder path gives the parent folder as Directory; at the drive
                // root that is null and the search returns null. Example: from C:\r\src\Forms it
                // tries C:\r\src, then C:\r, then C:\.
                FileInfo fileInfo = new FileInfo(diretorio);
                if (fileInfo.Directory == null)
                {
                    return null;
                }
                return BuscarArquivoCsproj(fileInfo.Directory.FullName);
            }
            // With several projects in one folder, the first one GetFiles returns is used.
            return csproj[0];
        }

        private XmlElement ElementoCompile(XmlDocument documento, string caminhoAbsoluto)
        {
            string nomeDoCompile = "";
            // .cs files map to Compile items and .resx files to EmbeddedResource; for any other
            // extension no element name matches and the method returns null.
            if (caminhoAbsoluto.EndsWith(".cs"))
            {
                nomeDoCompile = "Compile";
            }else if (caminhoAbsoluto.EndsWith(".resx"))
            {
                nomeDoCompile = "EmbeddedResource";
            }
            // Only direct ItemGroup children of the root, and their direct element children, are
            // searched; comments and text nodes are skipped.
            System.Collections.IEnumerator noesProjeto = documento.DocumentElement.ChildNodes.GetEnumerator();
            noesProjeto.Reset();
            while (noesProjeto.MoveNext())
            {
                if (!(noesProjeto.Current is XmlElement))
                {
                    continue;
                }
                else
                {
                    XmlElement elementoItemGroup = (XmlElement)noesProjeto.Current;
                    if (elementoItemGroup.Name != "ItemGroup")
                    {
                        continue;
                    }
                    else
                    {
                        System.Collections.IEnumerator itensDoGrupo = elementoItemGroup.ChildNodes.GetEnumerator();
                        itensDoGrupo.Reset();
                        while (itensDoGrupo.MoveNext())
                        {
                            if (!(itensDoGrupo.Current is XmlElement))
                            {
                                continue;
                            }
                            else
                            {
                                XmlElement elementoCompile = (XmlElement)itensDoGrupo.Current;
                                 if (elementoCompile.Name == nomeDoCompile)
                                 {
                                    // Example: Include "Forms\A.cs" matches "C:\r\src\Forms\A.cs"
                                    // because that path ends with "\Forms\A.cs".
                                    string include = elementoCompile.GetAttribute("Include");
                                    // Include must end the full path right after a separator, so
                                    // "a.cs" does not match "...\xa.cs".
                                    if (caminhoAbsoluto.EndsWith(Path.DirectorySeparatorChar + include))
                                    {
                                        return elementoCompile;
                                    }
                                 }
                            }
                        }
                    }
                }
            }
            return null;
        }

        private XmlElement ElementoItemGroup(XmlDocument documento)
        {
            System.Collections.IEnumerator noesProjeto = documento.DocumentElement.ChildNodes.GetEnumerator();
            noesProjeto.Reset();
            while (noesProjeto.MoveNext())
            {
                // Comments and other non-element nodes are skipped, as in ElementoCompile.
                if (!(noesProjeto.Current is XmlElement)) continue;
                XmlElement elementoItemGroup = (XmlElement)noesProjeto.Current;
                if (elementoItemGroup.Name != "ItemGroup")
                {
                    continue;
                }
                else
                {
                    System.Collections.IEnumerator itensDoGrupo = elementoItemGroup.ChildNodes.GetEnumerator();
                    itensDoGrupo.Reset();
                    while (itensDoGrupo.MoveNext())
                    {
                        if (!(itensDoGrupo.Current is XmlElement)) continue;
                        XmlElement elementoCompile = (XmlElement)itensDoGrupo.Current;
                        // Returns the group at its first Compile child, so groups holding only
                        // references or resources are passed over.
                        if (elementoCompile.Name == "Compile")
                        {
                            return elementoItemGroup;
                        }
                    }
                }
            }
            return null;
        }

        private void InserirElementoCompileOrdemAlfabetica(XmlElement itemGroup,  XmlNode compile)
        {
            XmlNodeList listaItens = itemGroup.ChildNodes;
            string include = ((XmlElement)compile).GetAttribute("Include");
            for (int pos = 0; pos < listaItens.Count; pos++)
            {
                if (!(listaItens[pos] is XmlElement)) continue;
                string includeCompare = ((XmlElement)listaItens[pos]).GetAttribute("Include");
                // Inserts before the first sibling with the same element name whose Include sorts
                // after the new one by culture-aware CompareTo. Compile A.cs and C.cs plus B.cs
                // gives A.cs, B.cs, C.cs. Siblings with other names never decide the position.
                if (include.CompareTo(includeCompare) < 0 && compile.Name == listaItens[pos].Name)
                {
                    itemGroup.InsertBefore(compile, listaItens[pos]);
                    return;
                }
            }
            // When nothing sorts after it, or no sibling shares its name, the element goes to the
            // end.
            itemGroup.AppendChild(compile);
        }

        public void CopiarArquivo(string arquivo)
        {
            // Maps the absolute path from another repository to this repository's entry by the
            // longest matching relative path, then writes the file at the same relative place
            // under this root.
            DadosArquivoDTO dadosArquivo = GetDadosArquivoCaminhoAbsoluto(arquivo);
            string arquivoDestino = DiretorioRaiz + dadosArquivo.CaminhoRelativo;
            CopiarArquivo(arquivo, arquivoDestino);
            // Existe is read before it is set below. Only a file that was a placeholder gets a
            // project entry; an overwritten file keeps the entry it has.
            if (!dadosArquivo.Existe)
            {
                AtualizarArquivoConfiguracao(arquivo, arquivoDestino);
            }
            FileInfo fileInfo = new FileInfo(arquivoDestino);
            dadosArquivo.TamanhoBytes = fileInfo.Length;
            dadosArquivo.UltimaModificacao = fileInfo.LastWriteTime;
            // Refreshing the entry lets a later divergence check see this copy as equal to the
            // source.
            dadosArquivo.SHA256 = CriarCodigoSHA256(fileInfo);
            dadosArquivo.Existe = true;
        }
    }
}
