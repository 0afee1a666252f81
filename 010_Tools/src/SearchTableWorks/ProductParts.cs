/*
 * Product parts and ten numbered groups, with None declared last.
 */
namespace SearchTableWorks
{
    public enum ProductParts
    {
        Article, LuminaireCase, Leo, Equipment, Lamp,
        Group1, Group2, Group3, Group4, Group5, Group6, Group7, Group8, Group9, Group10,
        None
    }
}
