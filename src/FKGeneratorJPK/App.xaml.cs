using System.Windows;

namespace FKGeneratorJPK
{
    public partial class App : Application
    {
    }
}
