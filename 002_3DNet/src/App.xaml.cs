using System.Windows;

namespace _3DNet
{
    /// <summary>
    /// Application entry
    /// </summary>
    public partial class App : Application
    {
    }
}
