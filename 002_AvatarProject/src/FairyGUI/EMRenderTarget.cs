/*
 * Render target contract: before-update, update with a context, reload and a sorting order.
 */
namespace FairyGUI
{
    using UnityEngine;

    public interface EMRenderTarget
    {
        void EM_BeforeUpdate();
        void EM_Update(UpdateContext context);
        void EM_Reload();
        int EM_sortingOrder { get; }
    }
}
