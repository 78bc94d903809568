/*
 * Code-behind class for a resource dictionary; its constructor is empty and adds no behaviour of
 * its own.
 */
using ClasesGlobalesPNPTool;
using System.Windows;
using System.Windows.Controls;

namespace PNPTool
{
    /// <summary>
    /// Interaction logic for MyResourceDictionary.xaml
    /// </summary>
    public partial class MyResourceDictionary : ResourceDictionary
    {
        public MyResourceDictionary()
        {
        }
    }
}
