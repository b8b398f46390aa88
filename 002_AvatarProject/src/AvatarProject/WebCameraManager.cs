/*
 * Runs the device camera for a FairyGUI Image. Init sets the requested size and frame rate, then
 * tries to start the camera. Update must be called every frame: it waits for camera permission and
 * then rotates and sizes the Image to match the camera's orientation. m_WebCamera is shared by
 * every method and is rebuilt whenever the facing changes. SetCamImage can be called before or
 * after the camera exists, because both start paths attach the texture when an image is already
 * set.
 */
using System.Collections;
using FairyGUI;
using UnityEngine;
using UnityEngine.Android;

namespace AvatarProject
{
	public class WebCameraManager
    {
		private WebCamTexture m_WebCamera;
		public Vector2 m_CameraSize;
		public float m_CameraFPS;
		private bool m_IsFrontFacing = true;
		private Image mCamImage;
		private float mImageWidth;
		private float mImageHeight;

		public bool IsFrontFacing
		{
			get
			{
				return m_IsFrontFacing;
			}
			set
			{
				m_IsFrontFacing = value;
			}
		}
		private string m_DeviceName;
		public void Init()
		{
			// Requested capture size and frame rate (720x1280 at 30 fps).
			m_CameraSize.x = 720;
			m_CameraSize.y = 1280;
			m_CameraFPS = 30;

			StartCameraSync();
			DebugHelper.Log("WEbCameraStarted");
		}
		private bool isGetPermision = false;
		public bool IsCameraReady = false;
		/// <summary>
		/// IsCameraReady is cleared at the start of each frame and set true again only when a
		/// camera exists and is playing. Until permission is granted, the method only polls for it
		/// and starts the camera once it appears.
		/// </summary>
		public void Update()
		{
			IsCameraReady = false;
			if (!isGetPermision)
			{
				if (Permission.HasUserAuthorizedPermission(Permission.Camera))
				{
					isGetPermision = true;
					StartCameraSync();
                }
				return;
			}
			// Clears only the color buffer to black, leaving depth untouched, before each drawn
			// frame.
			GL.Clear(false, true, Color.black);

			if (m_WebCamera == null || !m_WebCamera.isPlaying)
				return;
			IsCameraReady = true;
			if (mCamImage != null)
			{
				// Base turn is 90 degrees on z. X flips by 180 for vertically mirrored video, and
				// Y flips by 180 for the front camera.
				Vector3 rot = new Vector3(0, 0, 90);
				if (m_WebCamera.videoVerticallyMirrored)
				{
					rot.x = 180;
				}

				if (m_IsFrontFacing)
				{
					rot.y = 180;
				}

				// The z angle runs opposite to the camera's rotation: 90 gives 270, 270 gives 90,
				// 180 stays 180, and 0 keeps the base value of 90.
				switch (m_WebCamera.videoRotationAngle)
				{
					case 90:
						rot.z = 270;
						break;
					case 180:
						rot.z = 180;
						break;
					case 270:
						rot.z = 90;
						break;

				}

				SetImageTransform(rot);
			}
		}

		private void SetImageTransform(Vector3 rot)
		{
			mCamImage.pivot = Vector2.one * 0.5f;
			mCamImage.rotationY = rot.y;
			// Adds 180 to the z angle. For example, a camera angle of 0 gives a base z of 90, so
			// the final rotation is 270.
			mCamImage.rotation = rot.z + 180f;
			mCamImage.rotationX = rot.x;
			// Keeps the camera's aspect ratio at the requested height: with height 1280 and a
			// 1280x720 frame, the width is 1280*1280/720, about 2275.6.
			mCamImage.SetSize(mImageHeight*((float)m_WebCamera.width/ (float)m_WebCamera.height), mImageHeight);
		}

		private bool StartCameraSync()
		{
			if (Permission.HasUserAuthorizedPermission(Permission.Camera))
			{
				DebugHelper.Log("Has Permission");
				// Any previous camera is stopped and destroyed before a new one is created.
				StopCamera();
				GameObject.Destroy(m_WebCamera);
				m_WebCamera = null;

				// The loop keeps overwriting the name, so the last device with the wanted facing
				// is used.
				foreach (var device in WebCamTexture.devices)
				{
					if (device.isFrontFacing == m_IsFrontFacing)
					{
						m_DeviceName = device.name;
						DebugHelper.Log("Camera Name: " + device.name);
					}
				}
				DebugHelper.Log("End Start WEbCamera");
				m_WebCamera = new WebCamTexture(m_DeviceName, (int)m_CameraSize.x, (int)m_CameraSize.y, (int)m_CameraFPS);


				DebugHelper.Log(m_WebCamera.name);
				if (mCamImage != null)
				{
					mCamImage.texture = new NTexture(m_WebCamera);
				}

				m_WebCamera.Play();
				isGetPermision = true;
				return true;
			}
			else
			{
				
				// Without permission, the method asks for it through both the Android and the
				// Unity APIs and returns false; Update keeps polling and retries once access is
				// granted.
				Permission.RequestUserPermission(Permission.Camera);
				Application.RequestUserAuthorization(UserAuthorization.WebCam);
				return false;
			}
		}

        /// <summary>
        /// Coroutine used when switching cameras. It waits for the authorization request, then
        /// builds and plays a camera for the current facing. If access is denied, it closes the
        /// current panel and clears the AutoPitchFaceScene panel.
        /// </summary>
        public IEnumerator GetWebCamera()
        {
            
			yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
			if (Application.HasUserAuthorization(UserAuthorization.WebCam))
			{
				foreach (var device in WebCamTexture.devices)
				{
					if (device.isFrontFacing == m_IsFrontFacing)
					{
						m_DeviceName = device.name;
					}
					DebugHelper.Log("Camera Name: " + device.name);
				}
				m_WebCamera = new WebCamTexture(m_DeviceName, (int)m_CameraSize.x, (int)m_CameraSize.y, (int)m_CameraFPS);
				if (mCamImage != null)
				{
					mCamImage.texture = new NTexture(m_WebCamera);
				}

				m_WebCamera.Play();

				yield return null;
				// Set only after one frame has passed since Play was called.
				isGetPermision = true;
            }
            else
            {
				DebugHelper.Log("Not Allow Camera Permission");
				AvatarManager.Manager<SceneManager>().CloseCurPanel(null, false, false);
				AvatarManager.Manager<SceneManager>().GetPanel<AutoPitchFaceScene>().Clear();
			}

        }

		public void OnDestroy()
		{
			StopCamera();
			DestroyCamera();
        }

		public void PlayCamera()
		{
			if (m_WebCamera != null && !m_WebCamera.isPlaying)
			{
                m_WebCamera.Play();
            }
            else
            {
                DebugHelper.LogError("WebCamera is not  start");
            }
		}
		
		public void StopCamera()
		{
			if (m_WebCamera != null)
			{
                m_WebCamera.Stop();
            }
		}

		public void DestroyCamera()
		{
            GameObject.Destroy(m_WebCamera);
        }

		/// <summary>
		/// Between this call and the coroutine creating a new camera, m_WebCamera is null, so
		/// Update reports the camera as not ready.
		/// </summary>
		public void SwitchCameraFacing()
		{
			DebugHelper.Log(">>>>>>>>>>>>>切换摄像头");
			m_IsFrontFacing = !m_IsFrontFacing;
			StopCamera();
			GameObject.Destroy(m_WebCamera);
			m_WebCamera = null;
			Coroutines.Run(this.GetWebCamera());
		}

		public WebCamTexture GetTexture()
		{
			return m_WebCamera;
		}

		/// <summary>
		/// A null image is ignored. If a camera already exists, its texture is attached now;
		/// otherwise the start path attaches it later.
		/// </summary>
		public void SetCamImage(Image img,float w,float h)
		{
			if (img != null)
			{
                mImageWidth = w;
                mImageHeight = h;
                mCamImage = img;
				if (m_WebCamera != null)
				{
                    mCamImage.texture = new NTexture(m_WebCamera);
                }
            }
		}

		/// <summary>
		/// Returns (0, 0) when no camera has been created.
		/// </summary>
		public Vector2 GetCamSize()
		{
			if (m_WebCamera != null)
			{
                return new Vector2( m_WebCamera.width, m_WebCamera.height );
            }
            else
            {
				return new Vector2(0, 0);
            }
		}
	}
}
