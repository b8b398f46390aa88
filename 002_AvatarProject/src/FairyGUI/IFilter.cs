/*
 * Filter contract: update, dispose and a settable target display object.
 */
namespace FairyGUI
{
    public interface IFilter
    {
        void Update();
        void Dispose();
        DisplayObject target { get; set; }
    }
}
