/*
 * One file's record in a repository, keyed by relative path; a placeholder for a missing file has
 * an empty hash and Existe false.
 */
using System;

namespace CompararRepositorios.Model
{
    public class DadosArquivoDTO
    {
        public string CaminhoRelativo { get; set; }

        public string NomeArquivo { get; set; }

        public long TamanhoBytes { get; set; }

        public DateTime UltimaModificacao { get; set; }

        public string SHA256 { get; set; }

        public Boolean Existe { get; set; }
    }
}
