/*
 * Translates a BlendMode into GPU blend factors on a material. The mode's integer value indexes
 * Factors. Apply writes that entry's source and destination factors and a premultiplied-alpha
 * switch into shader float properties. Override edits a shared entry in place, so every later
 * Apply for that mode uses the new factors, while materials already set keep their old values.
 */
using UnityEngine;
namespace FairyGUI
{
	public class BlendModeUtils
	{
		public class BlendFactor
		{
			public UnityEngine.Rendering.BlendMode srcFactor;
			public UnityEngine.Rendering.BlendMode dstFactor;
			/// <summary>
			/// When true, Apply sets _ColorOption to 1; otherwise it sets it to 0.
			/// </summary>
			public bool pma;

			public BlendFactor(UnityEngine.Rendering.BlendMode srcFactor, UnityEngine.Rendering.BlendMode dstFactor, bool pma = false)
			{
				this.srcFactor = srcFactor;
				this.dstFactor = dstFactor;
				this.pma = pma;
			}
		}

		/// <summary>
		/// Entries are indexed by the BlendMode's integer value, so their order must follow the
		/// enum. The first entry and the last three all use SrcAlpha and OneMinusSrcAlpha.
		/// </summary>
		public static BlendFactor[] Factors = new BlendFactor[]
		{
			new BlendFactor(UnityEngine.Rendering.BlendMode.SrcAlpha, UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha),
			new BlendFactor(UnityEngine.Rendering.BlendMode.One, UnityEngine.Rendering.BlendMode.One),
			new BlendFactor(UnityEngine.Rendering.BlendMode.SrcAlpha, UnityEngine.Rendering.BlendMode.One),
			new BlendFactor(UnityEngine.Rendering.BlendMode.DstColor, UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha, true),
			new BlendFactor(UnityEngine.Rendering.BlendMode.One, UnityEngine.Rendering.BlendMode.OneMinusSrcColor, true),
			new BlendFactor(UnityEngine.Rendering.BlendMode.Zero, UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha),
			new BlendFactor(UnityEngine.Rendering.BlendMode.Zero, UnityEngine.Rendering.BlendMode.SrcAlpha),
			new BlendFactor(UnityEngine.Rendering.BlendMode.OneMinusDstAlpha, UnityEngine.Rendering.BlendMode.DstAlpha),
			new BlendFactor(UnityEngine.Rendering.BlendMode.One, UnityEngine.Rendering.BlendMode.Zero),
			new BlendFactor(UnityEngine.Rendering.BlendMode.SrcAlpha, UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha),
			new BlendFactor(UnityEngine.Rendering.BlendMode.SrcAlpha, UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha),
			new BlendFactor(UnityEngine.Rendering.BlendMode.SrcAlpha, UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha)
		};

		public static void Apply(Material mat, BlendMode blendMode)
		{
			// A blendMode whose integer value falls outside the array throws
			// IndexOutOfRangeException.
			BlendFactor factor = Factors[(int)blendMode];
			// Material properties take floats, so each Unity blend enum is cast to int and then to
			// float.
			mat.SetFloat(ShaderConfig._properyIDs._BlendSrcFactor, (float)(int)factor.srcFactor);
			mat.SetFloat(ShaderConfig._properyIDs._BlendDstFactor, (float)(int)factor.dstFactor);
			if (factor.pma)
				mat.SetFloat(ShaderConfig._properyIDs._ColorOption, 1);
			else
				mat.SetFloat(ShaderConfig._properyIDs._ColorOption, 0);
		}

		public static void Override(BlendMode blendMode, UnityEngine.Rendering.BlendMode srcFactor, UnityEngine.Rendering.BlendMode dstFactor)
		{
			BlendFactor factor = Factors[(int)blendMode];
			// Only the factors change here; the entry's pma flag stays as it was.
			factor.srcFactor = srcFactor;
			factor.dstFactor = dstFactor;
		}
	}
}
