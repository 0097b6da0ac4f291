// Stand-in for the application's threading service (the platform cannot be had here): the module only takes
// it as a dependency and calls none of its members, so it has none.
namespace JetBrains.Application.Threading
{
  public interface IThreading
  {
  }

  public class MainThreadThreading : IThreading
  {
  }
}
