using Xamarin.Forms;

namespace ZalvaVio.Custom.Components
{
    /// <summary>
    /// Class ButtonMaterial.
    /// Implements the <see cref="Xamarin.Forms.Button" />
    /// </summary>
    /// <seealso cref="Xamarin.Forms.Button" />
    public class ButtonMaterial : Button
    {

    }
}
