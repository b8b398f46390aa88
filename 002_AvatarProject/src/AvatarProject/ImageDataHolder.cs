/*
 * Captures pixels into a PassOnImage snapshot together with size, Euler angle, rotation and flip
 * flags, and can write that snapshot back into a Texture2D. SetImageHolder reads the current frame
 * of a WebCamTexture. SetImage2DHolder reads a Texture2D and stores its rows vertically flipped.
 * UseImageHolder resizes the destination to the stored size before copying the pixels in.
 */
using FairyGUI;
using UnityEngine;

namespace AvatarProject
{
	public class ImageDataHolder
	{
		/// <summary>
		/// A struct field, so GetPassonImage hands out a copy of the struct, not a reference to
		/// this holder's field.
		/// </summary>
		private ImageDataHolder.PassOnImage mImage;
		public void SetImageHolder(Texture srcTex, Vector3 eularAngle)
		{
			WebCamTexture camera = (srcTex as WebCamTexture);
			this.mImage.w = srcTex.width;
			this.mImage.h = srcTex.height;
			this.mImage.data.colors = new Color32[this.mImage.w * this.mImage.h];
			this.mImage.eularAngle = eularAngle;
			this.mImage.flipU = false;
			this.mImage.flipV = false;
			// The camera's rotation in degrees becomes a quarter-turn count; for example, 270
			// degrees gives enum value 3.
			this.mImage.direction = (STRotateType)(camera.videoRotationAngle / 90);
			camera.GetPixels32(this.mImage.data.colors);
		}

		public void SetImage2DHolder(Texture2D srcTex, Vector3 eularAngle, bool flipV)
		{
			this.mImage.w = srcTex.width;
			this.mImage.h = srcTex.height;
			this.mImage.data.colors = new Color32[this.mImage.w * this.mImage.h];
			this.mImage.eularAngle = eularAngle;
			this.mImage.flipV = flipV;
			this.mImage.direction = STRotateType.ST_CLOCKWISE_ROTATE_0;
			// The stored buffer is flipped vertically on every call; the flipV argument is only
			// recorded in the snapshot.
			this.mImage.data.colors = GetFlipVPixelBuffer(srcTex.GetPixels32(), srcTex.width, srcTex.height);
		}

		public void UseImageHolder(ref Texture2D dstTex)
		{
			// Resizing first makes the texture hold exactly w*h pixels, which is the length of the
			// stored array.
			dstTex.Resize(this.mImage.w, this.mImage.h);
			dstTex.SetPixels32(this.mImage.data.colors);
			dstTex.ApplyReadOnly();
		}

		public PassOnImage GetPassonImage()
		{
			return this.mImage;
		}

		public struct PassOnImage
		{
			public Color32Array data;

			public int w;

			public int h;

			public Vector3 eularAngle;

			public STRotateType direction;

			public bool flipV;

			public bool flipU;
		}

		public static Color32[] GetFlipVPixelBuffer(Color32[] pixels, int width, int height)
		{
			Color32[] destColors = new Color32[pixels.Length];
			for (int dstY = 0; dstY < height; ++dstY)
			{
				for (int x = 0; x < width; ++x)
				{
					int srcIndex = dstY * width + x;
					// Row y moves to row height-1-y. With width 2 and height 3, source index 1
					// (row 0, column 1) lands at index 5 (row 2, column 1).
					int dstIndex = ((height - 1 - dstY) * width + x);
					destColors[dstIndex] = pixels[srcIndex];
				}
			}

			return destColors;
		}

		public static Color32[] GetFlipUPixelBuffer(Color32[] pixels, int width, int height)
		{
			Color32[] destColors = new Color32[pixels.Length];
			for (int h = 0; h < height; ++h)
			{
				for (int w = 0; w < width; ++w)
				{
					int srcIndex = h * width + w;
					// Columns are mirrored within each row; with width 4, column 0 goes to column
					// 3 and column 3 goes to column 0.
					int dstIndex = h * width + (width - 1 - w);
					destColors[dstIndex] = pixels[srcIndex];
				}
			}

			return destColors;
		}
	}
}
