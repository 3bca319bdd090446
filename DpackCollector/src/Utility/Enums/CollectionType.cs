/*
 * Product-specific collection types, numbered implicitly from None as zero; inserting a member
 * renumbers every later one, including Unknown in the middle.
 */
namespace DpackCollector.Utility.Enums
{
    public enum CollectionType
    {
        None,
        OpticalPrime,
        VMAX,
        ClariionVNX,
        XtremIO,
        Unity,
        Avamar,
        Networker,
        DataDomain,
        Netbackup,
        Dossier,
        Squeeze,
        Unknown,
        Commvault,
        NetApp,
        TSM,
        Isilon,
        Veeam
    }
}
