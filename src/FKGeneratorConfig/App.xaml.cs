using System.Windows;

namespace FKGeneratorConfig
{
    public partial class App : Application
    {
    }
}
