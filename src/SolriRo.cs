/// <summary>
/// Item and creature ids the code names.
/// </summary>
namespace SolriRo
{
    public enum ItemId
    {
        Poison = 0,
        Meteor = 1,
        DNAclean = 2,
        DNArestore = 3,
        RedEnvelope = 4,
    }

    public enum MonsterId
    {
        Ape = 49,
    }
}
