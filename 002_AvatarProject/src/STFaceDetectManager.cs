/*
 * Runs face detection on camera frames and hands the tracked human action and avatar expression
 * values back to the caller. In the semaphore path, UpdateDetectImage copies one frame into
 * detect_image, and DetectThread detects it and publishes into human_action and avatar_exps for
 * CopyHumanAction. In the queue path, InputDetectImage enqueues frames, DetectAsync turns each
 * into a queued result, and GetDetectResult takes one. syncDetect detects on the caller's thread
 * instead. image_lock guards the frame handoff and human_lock the published results.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;
using static STCommon;
using AvatarProject;

public class STFaceDetectManager
{
	/// <summary>
	/// One camera frame with its size and rotation; buffer is passed to the detector as RGBA8888
	/// bytes with a stride of width * 4.
	/// </summary>
	class RawImage
	{
		public int width;
		public int height;
		public STRotateType rotate;
		public Color32Array buffer;
	}

	class DetectImageResult
	{
		public IntPtr pHuman;
		public float[] expArrs;
	};

	private bool exit_detecting = false;
	private Thread detect_thread = null;
	private readonly object image_lock = new object();
	private readonly object human_lock = new object();
	RawImage detect_image = new RawImage();
	private IntPtr human_action = STHumanAction.NewHumanActionPointer();
	private float[] avatar_exps = new float[STMobileAvatar.ExpressionCount];
	/// <summary>
	/// detect_start_sem starts at 0 and detect_finish_sem at 1, so at most one frame is in flight:
	/// the producer takes the finish token before writing detect_image, and the detection thread
	/// returns it when done.
	/// </summary>
	Semaphore detect_start_sem = new Semaphore(0, 10);
	Semaphore detect_finish_sem = new Semaphore(1, 10);
	private DateTime lastDetectTime = DateTime.Now;

	// 新检测方法
	private ConcurrentQueue<DetectImageResult> mResultQueue = new ConcurrentQueue<DetectImageResult>();
	private ConcurrentQueue<RawImage> mInputImageQueue = new ConcurrentQueue<RawImage>();

	public STFaceDetectManager()
	{
	}

	/// <summary>
	/// Sets the exit flag and releases the start semaphore so a thread blocked in WaitOne wakes,
	/// sees the flag and ends before Join returns; the shared native pointer is freed only after
	/// that.
	/// </summary>
	~STFaceDetectManager()
	{
		if (detect_thread != null && detect_thread.IsAlive)
		{
			exit_detecting = true;
			detect_start_sem.Release();
			detect_thread.Join();
		}

		if (IntPtr.Zero != human_action)
		{
			STMobileHumanAction.DeleteHumanAction(human_action);
			STHumanAction.DeleteHumanActionPointer(ref human_action);
		}
	}

	// 新方法
	public void InputDetectImage(WebCamTexture cameraTex,
		STRotateType rotate)
	{
		if (cameraTex.isPlaying == false)
		{
			return;
		}
		lock (image_lock)
		{
			EnqueueDetectImage(cameraTex, rotate);
		}
	}

	// 新方法，每次会增加图片到缓冲队列
	private void EnqueueDetectImage(WebCamTexture cameraTex, STRotateType rotate)
	{
		// Each frame gets a fresh RawImage and pixel array, so queued frames never share a buffer.
		RawImage pRawImage = new RawImage();

		int newSize = cameraTex.width * cameraTex.height;
		if (pRawImage.buffer.colors == null || pRawImage.buffer.colors.Length != newSize)
		{
			pRawImage.buffer.colors = new Color32[newSize];
		}
		cameraTex.GetPixels32(pRawImage.buffer.colors);

		pRawImage.width = cameraTex.width;
		pRawImage.height = cameraTex.height;
		pRawImage.rotate = rotate;
		mInputImageQueue.Enqueue(pRawImage);

		if (mInputImageQueue.Count > 3)
		{
			//超过最大存储帧数时，丢弃最初的图片
			mInputImageQueue.TryDequeue(out pRawImage);
		}
	}

	//获取检测结果方法 完全脱离了原先脸部检测线程，不需要使用信号量暂停主线程执行
	public bool GetDetectResult(ref IntPtr pHumanAction, ref float[] avatar_expressions)
	{
		// Takes at most one result per call. It allocates the caller's pointer and array when
		// missing or the wrong length, copies into them under human_lock and frees the result's
		// native memory; it returns false when the queue is empty.
		if (mResultQueue.Count > 0)
		{
			DetectImageResult result;
			bool bRet = mResultQueue.TryDequeue(out result);
			if (bRet)
			{
				if (IntPtr.Zero == pHumanAction)
				{
					pHumanAction = STHumanAction.NewHumanActionPointer();
				}
				if (avatar_expressions == null || avatar_expressions.Length != STMobileAvatar.ExpressionCount)
				{
					avatar_expressions = new float[STMobileAvatar.ExpressionCount];
				}
				lock (human_lock)
				{
					STMobileHumanAction.CopyHumanAction(result.pHuman, pHumanAction);
					Array.Copy(result.expArrs, avatar_expressions, result.expArrs.Length);
				}
				STMobileHumanAction.DeleteHumanAction(result.pHuman);
				STHumanAction.DeleteHumanActionPointer(ref result.pHuman);

				return true;
			}
		}
		return false;
	}

	// 新方法
	private void DetectAsync()
	{
		// Polls the input queue without waiting and checks exit_detecting on each pass; pHuman and
		// expArrs are reused for every detection.
		float[] expArrs = new float[STMobileAvatar.ExpressionCount];
		IntPtr pHuman = STHumanAction.NewHumanActionPointer();
		while (true)
		{
			if (exit_detecting)
			{
				break;
			}

			if (mInputImageQueue.Count > 0)
			{
				RawImage pRawImage;
				bool bRet = mInputImageQueue.TryDequeue(out pRawImage);
				if (bRet)
				{
					//开始检测
					DetectImpl(pRawImage, pHuman, expArrs);

					lock (human_lock)
					{
						DetectImageResult result = new DetectImageResult();
						// Every result holds its own copy of expArrs and pHuman, so later
						// detections do not touch results still waiting in the queue.
						result.expArrs = (float[])expArrs.Clone();
						result.pHuman = STHumanAction.NewHumanActionPointer();
						STMobileHumanAction.CopyHumanAction(pHuman, result.pHuman);
						mResultQueue.Enqueue(result);
					}
				}
			}
		}

		STHumanAction.DeleteHumanActionPointer(ref pHuman);
	}

	/// <summary>
	/// Reallocates the shared pixel array only when the pixel count changes; for a back camera the
	/// buffer is swapped for the result of ImageDataHolder.GetFlipVPixelBuffer.
	/// </summary>
	private void downloadDetectImage(WebCamTexture cameraTex, bool bFrontCamera, STRotateType rotate)
    {
		if (null == cameraTex || false == cameraTex.isPlaying)
		{
			return;
		}

        int newSize = cameraTex.width * cameraTex.height;
		if (null == detect_image.buffer.colors || detect_image.buffer.colors.Length != newSize)
		{
			detect_image.buffer.colors = new Color32[newSize];
		}

        cameraTex.GetPixels32(detect_image.buffer.colors);
		detect_image.width = cameraTex.width;
		detect_image.height = cameraTex.height;
		detect_image.rotate = rotate;

		if (false == bFrontCamera)
		{
			detect_image.buffer.colors = ImageDataHolder.GetFlipVPixelBuffer(detect_image.buffer.colors, detect_image.width, detect_image.height);
		}
	}

	public void UpdateDetectImage(WebCamTexture cameraTex, bool bFrontCamera, STRotateType rotate)
	{
		// Waits at most 1 ms for the previous frame; if it is still being detected, this frame is
		// skipped.
		if (detect_finish_sem.WaitOne(1))
		{
			bool ready;
			lock (image_lock)
			{
				downloadDetectImage(cameraTex, bFrontCamera, rotate);
				ready = null != detect_image.buffer.colors;
			}
			// If no pixels were captured, the finish token is handed back so a later call can try
			// again; otherwise the start semaphore would never be released and every later call
			// would be skipped.
			if (ready)
			{
				detect_start_sem.Release();
			}
			else
			{
				detect_finish_sem.Release();
			}
		}
	}

	public void CopyHumanAction(ref IntPtr pHumanAction, ref float[] avatar_expressions)
	{
		if (IntPtr.Zero == pHumanAction)
		{
			pHumanAction = STHumanAction.NewHumanActionPointer();
		}
		if (null == avatar_expressions || avatar_expressions.Length != STMobileAvatar.ExpressionCount)
		{
			avatar_expressions = new float[STMobileAvatar.ExpressionCount];
		}
		lock (human_lock)
		{
			STMobileHumanAction.CopyHumanAction(human_action, pHumanAction);
			Array.Copy(avatar_exps, avatar_expressions, avatar_exps.Length);
		}
	}

	/// <summary>
	/// Detects through detect_image and writes straight into the caller's pointer and array; it
	/// returns true only when a face was found.
	/// </summary>
	public bool syncDetect(WebCamTexture cameraTex, bool bFrontCamera, STRotateType rotate, IntPtr pHumanAction, float[] avatar_expressions)
	{
		downloadDetectImage(cameraTex, bFrontCamera, rotate);
		bool isDetected = DetectImpl(detect_image, pHumanAction, avatar_expressions);
		return isDetected;
	}

	/// <summary>
	/// Returns true only when the detector succeeds and finds at least one face, and avatarExps is
	/// then filled for the first face; invalid arguments return false before any detection.
	/// </summary>
	private bool DetectImpl(RawImage detectImage, IntPtr pHuman, float[] avatarExps)
	{
		if (IntPtr.Zero == pHuman || null == avatarExps || avatarExps.Length != STMobileAvatar.ExpressionCount)
		{
			return false;
		}

		lastDetectTime = DateTime.Now;
		try
		{
			ulong config = STHumanActionManager.Instance.avatarDetectConfig();

			// Shift binds tighter than |, so this sets bit 47 on top of the configured detection
			// flags.
			config = config | (ulong) 1 << 47;

			bool result = (STHumanActionManager.Instance.Detect(
				detectImage.buffer.byteArray,
				STPixelFormat.ST_PIX_FMT_RGBA8888,
				detectImage.width,
				detectImage.height,
				detectImage.width * 4,
				detectImage.rotate,
				config,
				pHuman));

			if (result)
			{
				STHumanAction nh = STHumanAction.ParseIntptrToStruct(pHuman);
				int face_count = nh.face_count;
				
				if (face_count > 0)
				{
					
					IntPtr first_face = STHumanAction.ParseIntptrToStruct(pHuman).GetFaceInfosPtr()[0];
					STMobileFaceInfo face = STHumanAction.ParseIntptrToStruct(pHuman).GetFaceInfos()[0];
					STMobileAvatar.GetExpression(STHumanActionManager.Instance.avatarHanle,
						detectImage.width, 
						detectImage.height, 
						detectImage.rotate, 
						first_face, 
						avatarExps);

					return true;
				}

				return false;
			}
		}
		catch (Exception ex)
        {
			DebugHelper.LogError("Exception during dection: " + ex.ToString());
			return false;
		}

		// Reached only when Detect returns false, so a failed detect reports false.
		return false;
	}

	private void DetectThread()
	{
		RawImage detectImage = new RawImage();
		float[] avatarExps = new float[STMobileAvatar.ExpressionCount];
		IntPtr pHuman = STHumanAction.NewHumanActionPointer();
		Stopwatch sw = new Stopwatch();

		while (true)
		{
			//start
			detect_start_sem.WaitOne();
			//exit
			if (exit_detecting)
			{
				break;
			}

			sw.Restart();

			lock (image_lock)
			{
				if (detectImage.buffer.colors == null || detectImage.buffer.colors.Length != detect_image.buffer.colors.Length)
				{
					detectImage.buffer.colors = new Color32[detect_image.buffer.colors.Length];
				}
				detectImage.width = detect_image.width;
				detectImage.height = detect_image.height;
				detectImage.rotate = detect_image.rotate;
				Array.Copy(detect_image.buffer.colors, detectImage.buffer.colors, detect_image.buffer.colors.Length);
			}
			sw.Stop();
			// The return value is ignored: results are published even when no face was found, and
			// avatarExps then keeps its previous values.
			DetectImpl(detectImage, pHuman, avatarExps);
			sw.Restart();
			lock (human_lock)
			{
				STMobileHumanAction.CopyHumanAction(pHuman, human_action);
				Array.Copy(avatarExps, avatar_exps, avatarExps.Length);
			}
			sw.Stop();

			//finish
			detect_finish_sem.Release();
		}

		STHumanAction.DeleteHumanActionPointer(ref pHuman);
	}
}
