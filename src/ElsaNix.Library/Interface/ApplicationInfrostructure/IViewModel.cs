/*
 * Declares a view-model interface with no members.
 */
namespace ElsaNix.Library.Interface.ApplicationInfrostructure
{
    public interface IViewModel
    {
    }
}
