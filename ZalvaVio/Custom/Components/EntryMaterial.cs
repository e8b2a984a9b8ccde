using Xamarin.Forms;

namespace ZalvaVio.Custom.Components
{
    /// <summary>
    /// Class EntryMaterial.
    /// Implements the <see cref="Xamarin.Forms.Entry" />
    /// </summary>
    /// <seealso cref="Xamarin.Forms.Entry" />
    public class EntryMaterial : Entry
    {
    }
}
