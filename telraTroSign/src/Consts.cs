/*
 * Holds the same message twice, once in English in ConstsEn and once in Slovenian in ConstsSi. It
 * is shown when PDF signing cannot be initialised.
 */
namespace telraTro
{
    public static class ConstsEn
    {
        public static string sInvalidVerForPDFSigning = "The PDF signing component could not be initialised. PDF documents cannot be signed.";
    }

    public static class ConstsSi
    {
        public static string sInvalidVerForPDFSigning = "Komponente za podpis PDF dokumentov ni mogoče inicializirati. PDF dokumentov ni mogoče podpisati.";
    }
}
