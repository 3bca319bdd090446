/*
 * Generic contract that returns a view model of the type argument T.
 */
namespace DpackCollector.Controllers.Windows.Interfaces
{
    public interface IService<T>
    {
        T GetViewModel();
    }
}
