// Stand-in for UnityEngine.Rendering (BlendMode, ShadowCastingMode, GraphicsSettings, AsyncGPUReadback reading a render texture's CPU pixels), UnityEngine.Rendering.LWRP and UnityEngine.Experimental.Rendering(.LightweightPipeline): enums and plain settings only.
using System;
using Unity.Collections;

namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        Zero = 0, One = 1, DstColor = 2, SrcColor = 3, OneMinusDstColor = 4, SrcAlpha = 5, OneMinusSrcColor = 6,
        DstAlpha = 7, OneMinusDstAlpha = 8, SrcAlphaSaturate = 9, OneMinusSrcAlpha = 10
    }

    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }

    public static class GraphicsSettings
    {
        public static bool useScriptableRenderPipelineBatching { get; set; }
    }

    /// <summary>A readback of a texture's pixels, done at once (the stand-in's pixels are on the CPU).</summary>
    public struct AsyncGPUReadbackRequest
    {
        readonly Color32[] data;
        readonly bool failed;

        internal AsyncGPUReadbackRequest(Color32[] data, bool failed)
        {
            this.data = data;
            this.failed = failed;
        }

        public bool done { get { return true; } }
        public bool hasError { get { return failed; } }
        public int width { get; internal set; }
        public int height { get; internal set; }

        public NativeArray<T> GetData<T>(int layer = 0) where T : struct
        {
            if (typeof(T) != typeof(Color32)) throw new InvalidOperationException("AsyncGPUReadbackRequest stand-in reads Color32 pixels only");
            return new NativeArray<T>((T[])(object)(data ?? new Color32[0]), Allocator.None);
        }
    }

    public static class AsyncGPUReadback
    {
        public static AsyncGPUReadbackRequest Request(Texture src)
        {
            int w, h;
            var px = RenderTexture.PixelsOf(src, out w, out h);
            var r = new AsyncGPUReadbackRequest(px == null ? null : (Color32[])px.Clone(), px == null);
            r.width = w;
            r.height = h;
            return r;
        }
    }
}

namespace UnityEngine.Rendering.LWRP
{
    /// <summary>The lightweight pipeline's asset type (named by the code's usings only).</summary>
    public class LightweightRenderPipelineAsset : ScriptableObject { }
}

namespace UnityEngine.Experimental.Rendering
{
    public enum GraphicsFormat { None = 0, R8G8B8A8_SRGB = 8, R8G8B8A8_UNorm = 4 }
}

namespace UnityEngine.Experimental.Rendering.LightweightPipeline
{
    /// <summary>The project's customised lightweight pipeline: a refresh request does nothing here (nothing is drawn).</summary>
    public static class LightweightRenderPipeline
    {
        public static void StartRefreshPipeline() { }
    }
}
