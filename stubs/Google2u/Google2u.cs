// Stand-in for the Google2u asset: the interfaces its generated tables implement (nothing calls through them).
namespace Google2u
{
    public interface IGoogle2uRow
    {
    }

    public interface IGoogle2uDB
    {
    }
}
