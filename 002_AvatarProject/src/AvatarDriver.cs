/*
 * Drives a rigged avatar from face tracking: it places and turns this transform from a head pose
 * solved against fixed model vertices, and writes expression weights into the body's blend shapes.
 * Init or InitDriver must run first. They find the body renderer and head bones, size the landmark
 * buffers, bake the mesh to capture world-space alignment points, and record the eye bones' rest
 * positions. UpdateHeadPose then passes each frame's landmarks through rotation, screen scaling
 * and packing into the native solver. UpdateSensetimeExpression reshapes m_Expressions in place
 * and applies it.
 */
using System.IO;
using UnityEngine;

using static STCommon;

public struct SensetimeAvatar
{
	public float[] m_Expressions;
	public Vector3 m_HeadPos;
	public STRotateType m_Rotate;

	public void InitExpressions()
	{
		m_Expressions = new float[STMobileAvatar.ExpressionCount];
	}
}

public class AvatarDriver : MonoBehaviour
{
	private const string AR_CAMERA_CONFIG = "ar.config";

	public SensetimeAvatar m_Avatar;
	public SkinnedMeshRenderer m_SkinMeshRenderer;
	public Transform m_HeadTrans;
	public Transform childAvatar;
	/// <summary>
	/// Eye rest data kept in headJoint's local space so it follows the head: the bone to move, its
	/// rest position and its offset toward the matching target bone.
	/// </summary>
	private struct EyePinchState
	{
		public Transform EyeBone02;
		public Vector3 OriginPos02;
		public Vector3 OffsetDir;
	}
	private EyePinchState leftEyeState;
	private EyePinchState rightEyeState;
	private Transform headJoint;

	private bool isDetectedAvatar = false;
	private bool pauseUpdateAvatar;
	private float mImgPtOffset;
	private Vector3 avatarAlignPos = new Vector3(0.0f, -1.59f, 0.0f);
	private Vector3[] alignObjPoints;	// from model
	private Vector2[] imgPts;
	private float[] img_key_pts;
	private float[] obj_key_pts;
	private float[] align_pos = new float[]{0,0,0};
	private float[] align_dir = new float[]{0,0,0};
    /// <summary>
    /// Landmark indices into face106.points_array, paired by position with the one-based mesh
    /// vertex indices below; LoadConfig overwrites both in place and never changes the count the
    /// buffers are sized from.
    /// </summary>
    private int[] key_indices = {0, 32, 73, 76, 43, 46, 16};
    private int[] model_key_indices = { 2333, 3352, 2250, 3269, 1745, 2482, 1747};

    /// <summary>
    /// Last accepted eye value per side, shared by SetEyeBlendShape and InterpExpEyeBones to
    /// average with the next frame.
    /// </summary>
    float mLeftLastExp = 0.0f;
	float mRightLastExp = 0.0f;

	internal void Init(GameObject go)
	{
		childAvatar = go.transform;
		m_SkinMeshRenderer = childAvatar.Find("body").GetComponent<SkinnedMeshRenderer>();
		SetAvatarEffect();
		m_HeadTrans = childAvatar.Find("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001 Neck/Bip001_Head");
		InitializeAvatar();
		InitEyePinchState();

		m_Avatar = new SensetimeAvatar();
		m_Avatar.InitExpressions();

		go?.SetActive(false);
	}

	/// <summary>
	/// Only a file with exactly two lines is applied: the first line replaces key_indices and the
	/// second model_key_indices; otherwise the defaults stay.
	/// </summary>
	public void LoadConfig()
	{
		string configFile = string.Format("{0}/{1}", Application.persistentDataPath, AR_CAMERA_CONFIG);
		Debug.Log("AR Camera Config ###################################################");
		if (File.Exists(configFile))
		{
            Debug.Log(string.Format("{0:D} {1:D} {2:D} {3:D} {4:D} {5:D} {6:D}", key_indices[0], key_indices[1], key_indices[2], key_indices[3], key_indices[4], key_indices[5], key_indices[6]));
            Debug.Log(string.Format("{0:D} {1:D} {2:D} {3:D} {4:D} {5:D} {6:D}", model_key_indices[0], model_key_indices[1], model_key_indices[2], model_key_indices[3], model_key_indices[4], model_key_indices[5], model_key_indices[6]));

			string[] lines = File.ReadAllLines(configFile);
			if (lines.Length == 2)
			{
				Debug.Log(lines[0]);
				Debug.Log(lines[1]);
				SplitKeyIndex(lines[0], key_indices);
				SplitKeyIndex(lines[1], model_key_indices);
			}
            Debug.Log(string.Format("{0:D} {1:D} {2:D} {3:D} {4:D} {5:D} {6:D}", key_indices[0], key_indices[1], key_indices[2], key_indices[3], key_indices[4], key_indices[5], key_indices[6]));
            Debug.Log(string.Format("{0:D} {1:D} {2:D} {3:D} {4:D} {5:D} {6:D}", model_key_indices[0], model_key_indices[1], model_key_indices[2], model_key_indices[3], model_key_indices[4], model_key_indices[5], model_key_indices[6]));

		}
		Debug.Log("AR Camera Config ###################################################");
	}

	/// <summary>
	/// Writes only when the line has at least as many space-separated tokens as entries, and extra
	/// tokens are ignored; int.Parse throws on a non-numeric token after earlier entries have
	/// already been replaced.
	/// </summary>
	void SplitKeyIndex(string str, int[] indices)
	{
		int length = indices.Length;
		string[] sp = str.Split(' ');
		if (sp.Length >= length)
		{
			for (int i = 0; i < length; i++)
			{
				indices[i] = int.Parse(sp[i]);
			}
		}
	}

	internal void InitDriver(GameObject go)
	{
		childAvatar = go.transform;
		childAvatar.SetParent(transform);

		m_SkinMeshRenderer = childAvatar.Find("body").GetComponent<SkinnedMeshRenderer>();

		m_HeadTrans = childAvatar.Find("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001 Neck/Bip001_Head");

		m_Avatar = new SensetimeAvatar();
		m_Avatar.InitExpressions();

		InitializeAvatar();
		InitEyePinchState();

		go?.SetActive(false);
	}

	void SetAvatarEffect()
	{
		Material mat = m_SkinMeshRenderer.materials[1];
		mat.SetTexture("_DressMaskMap", AvatarManager.Manager<AvatarCreater>().AvatarMaterialController.DressMaskTex);
		mat.EnableKeyword("_ALVALOR_REC");
		mat.SetFloat("_RampThreshold", 0.288f);
		mat.SetFloat("_RampSmooth", 4.0f);
		mat.SetFloat("_RampSmoothAdd", 0);
		mat.SetFloat("_RimStrength", 0.06f);
		mat.SetFloat("_RimMin", 1.0f);
		mat.SetFloat("_RimMax", 1.0f);
	}

	private void InitEyePinchState()
	{
		headJoint = childAvatar.Find("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001 Neck/Bip001_Head/head_all_N/head_all_p_N");
		Transform leftEye = headJoint.Find("eye_L/eye_p_L/eye_s_L");
		Transform rightEye = headJoint.Find("eye_R/eye_p_R/eye_s_R");
		leftEyeState = new EyePinchState();
		rightEyeState = new EyePinchState();
		SetEyeState(leftEye, ref leftEyeState, "eye_02_p_L", "eye_04_p_L");
		SetEyeState(rightEye, ref rightEyeState, "eye_02_p_R", "eye_04_p_R");
	}

	/// <summary>
	/// Transform.Find with a plain name searches direct children only, so name02 must sit under
	/// child 1 of eye and name04 under child 3.
	/// </summary>
	private void SetEyeState(Transform eye, ref EyePinchState state, string name02, string name04)
	{
		state = new EyePinchState();
		state.EyeBone02 = eye.GetChild(1).Find(name02);
		Transform eye04 = eye.GetChild(3).Find(name04);
		state.OriginPos02 = headJoint.InverseTransformPoint(state.EyeBone02.position);
		Vector3 targetPos = headJoint.InverseTransformPoint(eye04.position);
		state.OffsetDir = targetPos - state.OriginPos02;
	}

	void CalculateImagePointOffset()
	{
		bool isiPhoneX = Display.main.systemHeight > 1080;

		mImgPtOffset = isiPhoneX ? 55 : 35;
	}

	public void InitializeAvatar()
	{
		CalculateImagePointOffset();
		InitDataArrays();
		InitAlignKeypoints();
	}

	void InitDataArrays()
	{
		int ptNum = key_indices.Length;
		imgPts = new Vector2[ptNum];
		img_key_pts = new float[ptNum * 2];
		obj_key_pts = new float[ptNum * 3];
	}

	public void InitAlignKeypoints()
	{
		//位置初始化
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;

		if (null != childAvatar)
		{
			// The alignment vertices are sampled with the child at avatarAlignPos; the display
			// offset and 1.4 scale are applied only afterwards, so the solver's model points
			// exclude them.
			childAvatar.localPosition = avatarAlignPos;
			childAvatar.gameObject.SetActive(false);
		}

		if (null != m_SkinMeshRenderer)
		{
			// BakeMesh captures the current skinned pose in renderer space, and TransformPoint
			// moves each chosen vertex, at index minus one, into world space; LoadConfig runs
			// first so the configured indices are the ones sampled.
			Mesh mesh = new Mesh();
			m_SkinMeshRenderer.BakeMesh(mesh);
			Vector3[] objVertices = mesh.vertices;
			LoadConfig();
			alignObjPoints = new Vector3[model_key_indices.Length];
			for (int i = 0; i < model_key_indices.Length; i++)
			{
				alignObjPoints[i] = m_SkinMeshRenderer.transform.TransformPoint(objVertices[model_key_indices[i] - 1]);
			}
		}

		if (null != childAvatar)
		{
			childAvatar.localPosition = new Vector3(0, -2.24f, 0);
			childAvatar.localScale = new Vector3(1.4f, 1.4f, 1.4f);
		}
	}

	/// <summary>
	/// The frame width and height drive the rotation and scaling of the landmarks, then are
	/// replaced by the screen size for the solver; if the solver fails, the previous pose is kept.
	/// </summary>
	public void UpdateHeadPose(int width, int height, STRotateType rotate, STMobileFaceInfo face)
	{
		if (!childAvatar)
		{
			DebugHelper.Log("child avatar is null");
			return;
		}

		RotateAllKeyPoint(width, height, rotate, face);
		CalcImagePoints(width, height, rotate);
		CalcKeyPoints();

		width = Screen.width;
		height = Screen.height;
		ResultCode result = STMobileAvatar.CalcHeadPose(STHumanActionManager.Instance.avatarHanle, width, height, 54f, imgPts.Length, img_key_pts, obj_key_pts, align_pos, align_dir);
		if (result != ResultCode.ST_OK)
		{
			DebugHelper.LogError("calculate head pose failed, code: " + result);
			return;
		}

		CalcHeadPos(align_pos, align_dir);
	}

	private void RotateAllKeyPoint(int width, int height, STRotateType rotate, STMobileFaceInfo face)
	{
		for (int i = 0; i < key_indices.Length; i++)
		{
			RotateKeypoint(width, height, rotate, face.face106.points_array[key_indices[i]], ref imgPts[i]);
		}
	}

	/// <summary>
	/// Example at 90 degrees with width 640 and height 480: (100, 50) becomes (430, 100).
	/// </summary>
	private void RotateKeypoint(int width, int height, STRotateType rotate, STPoint pt, ref Vector2 rtPt)
	{
		switch (rotate)
		{
			case STRotateType.ST_CLOCKWISE_ROTATE_0:
				{
					rtPt.x = pt.x;
					rtPt.y = pt.y;
					break;
				}
			case STRotateType.ST_CLOCKWISE_ROTATE_90:
				{
					rtPt.x = height - pt.y;
					rtPt.y = pt.x;
					break;
				}
			case STRotateType.ST_CLOCKWISE_ROTATE_180:
				{
					rtPt.x = width - pt.x;
					rtPt.y = height - pt.y;
					break;
				}
			case STRotateType.ST_CLOCKWISE_ROTATE_270:
				{
					rtPt.x = pt.y;
					rtPt.y = width - pt.x;
					break;
				}
			default:
				{
					rtPt.x = pt.x;
					rtPt.y = pt.y;
					break;
				}
		}
	}

	/// <summary>
	/// Fits the rotated frame to the screen height, centres it horizontally and uses one scale for
	/// both axes. Example: a 480x640 frame on a 1080x2340 screen gives a scale of about 3.66 and
	/// offsetX -337.5, so the frame overflows both sides; offsetY is always 0.
	/// </summary>
	private void CalcImagePoints(int width, int height, STRotateType rotate)
	{
		if (STRotateType.ST_CLOCKWISE_ROTATE_90 == rotate || STRotateType.ST_CLOCKWISE_ROTATE_270 == rotate)
		{
			int tmp = width;
			width = height;
			height = tmp;
		}

		float fRatio = (float)width / height;
		float destHeight = Screen.height;
		float destWidth = destHeight * fRatio;
		float widthScale = destWidth / width;
		float offsetY = (Screen.height - destHeight) * 0.5f;
		float offsetX = (Screen.width - destWidth) * 0.5f;

		for (int i = 0; i < imgPts.Length; i++)
		{
			imgPts[i].x = imgPts[i].x * widthScale + offsetX;
			imgPts[i].y = imgPts[i].y * widthScale + offsetY;
		}
	}

	/// <summary>
	/// y becomes Screen.height - y, moving the origin from the top edge to the bottom.
	/// </summary>
	private void CalcKeyPoints()
	{
		for (int i = 0; i < imgPts.Length; i++)
		{
			img_key_pts[i * 2] = imgPts[i].x;
			img_key_pts[i * 2 + 1] = Screen.height - imgPts[i].y;

			obj_key_pts[i * 3] = alignObjPoints[i].x;
			obj_key_pts[i * 3 + 1] = alignObjPoints[i].y;
			obj_key_pts[i * 3 + 2] = alignObjPoints[i].z;
		}
	}

	private void TestLocation(float[] align_pos, float[] align_dir)
	{
		Vector3 headPos = new Vector3(align_pos[0], align_pos[1], align_pos[2] - 0.1f);
		headPos.z = headPos.z < 0.6f ? 0.6f : headPos.z;
		transform.position = headPos;
	}

	/// <summary>
	/// Position is align_pos with z reduced by 0.1 and floored at 0.6, so z 0.65 gives 0.6.
	/// align_dir is an axis-angle vector whose length is the angle in radians, expanded by
	/// Rodrigues' formula.
	/// </summary>
	private void CalcHeadPos(float[] align_pos, float[] align_dir)
	{
		Vector3 headPos = new Vector3(align_pos[0], align_pos[1], align_pos[2] - 0.1f);
		headPos.z = headPos.z < 0.6f ? 0.6f : headPos.z;

		if (childAvatar.parent != transform)
		{
			childAvatar.SetParent(transform);
			childAvatar.localPosition = new Vector3(0, -2.24f, 0);
			childAvatar.localScale = new Vector3(1.4f, 1.4f, 1.4f);
		}
		transform.position = headPos;

		float len = Mathf.Sqrt(align_dir[0] * align_dir[0] + align_dir[1] * align_dir[1] + align_dir[2] * align_dir[2]);
		float cf = Mathf.Cos(len);
		float ccf = 1 - cf;
		float sf = Mathf.Sin(len);
		float xx = align_dir[0] / len;
		float xy = align_dir[1] / len;
		float xz = align_dir[2] / len;

		// With a zero angle, cf is 1 and ccf and sf are 0, so the matrix is the identity for any
		// axis; the substitute axis only keeps the NaN from 0/0 out, since NaN times 0 stays NaN.
		if (len == 0)
		{
			float tmp = Mathf.Sqrt(3.0f);
			xz = tmp;
			xy = tmp;
			xx = tmp;
		}

		float xyy = xx * xy;
		float xyz = xy * xz;
		float xzx = xz * xx;

		float xxx = xx * xx;
		float xyx = xy * xy;
		float xzz = xz * xz;

		float[] r = new float[9];
		r[0] = (ccf * xxx + cf);
		r[3] = (ccf * xyy - sf * xz);
		r[6] = (ccf * xzx + sf * xy);

		r[1] = (ccf * xyy + sf * xz);
		r[4] = (ccf * xyx + cf);
		r[7] = (ccf * xyz - sf * xx);

		r[2] = (ccf * xzx - sf * xy);
		r[5] = (ccf * xyz + sf * xx);
		r[8] = (ccf * xzz + cf);

		// Negating r[3] to r[8] flips the second and third matrix columns, a right multiply by
		// diag(1, -1, -1) that keeps the determinant at +1 for mat.rotation.
		for (int i = 3; i < 9; i++)
		{
			r[i] = -r[i];
		}

		Matrix4x4 mat = Matrix4x4.identity;
		mat[0, 0] = r[0];
		mat[1, 0] = r[1];
		mat[2, 0] = r[2];
		mat[0, 1] = r[3];
		mat[1, 1] = r[4];
		mat[2, 1] = r[5];
		mat[0, 2] = r[6];
		mat[1, 2] = r[7];
		mat[2, 2] = r[8];
		Quaternion q = mat.rotation;
		Vector3 rt = q.eulerAngles;
		// eulerAngles lies in 0 to 360, so only pitches below 180 are capped: 60 becomes 45, while
		// 300 stays.
		if (rt.x < 180)
		{
			rt.x = Mathf.Min(rt.x, 45.0f);
		}
		transform.localEulerAngles = rt;
	}

	public void SetAvatarVisable(bool isVisable)
	{
		gameObject.CustomSetActive(isVisable);
		childAvatar?.gameObject.CustomSetActive(isVisable);
	}

	/// <summary>
	/// The eye shapes at 7 and 0 lie below 14, so SetBlendShapeValue leaves them to
	/// SetEyeBlendShape.
	/// </summary>
	public void UpdateSensetimeExpression()
	{
		if (pauseUpdateAvatar)
			return;
		ClampExpressionValue();
		SetBlendShapeValue();
		SetEyeBlendShape(false, 7);
		SetEyeBlendShape(true, 0);
	}

	/// <summary>
	/// Values above 0.85 snap to 1. If the value or its mean with the side's last value reaches
	/// 0.15, the weight is 100 times the value and the value is stored. Otherwise the formula
	/// reduces to 100 times the mean and nothing is stored; for example, val 0.1 with last 0.12
	/// gives 11.
	/// </summary>
	public void SetEyeBlendShape(bool isright, int blendshapeIndex)
	{
		float val = m_Avatar.m_Expressions[blendshapeIndex];
		val = val < 0 ? 0 : val;
		val = val > 0.85f ? 1 : val;
		float lastExp = isright ? mRightLastExp : mLeftLastExp;
		float meanExp02 = (val + lastExp) * 0.5f;

		if (val >= 0.15f || meanExp02 >= 0.15f)
		{
			if (isright) mRightLastExp = val; else mLeftLastExp = val;
			m_SkinMeshRenderer.SetBlendShapeWeight(blendshapeIndex, Mathf.Lerp(0, 100, val));
		}
		else
		{
			val = meanExp02;
			val = (0.15f - val) / 0.15f;
			m_SkinMeshRenderer.SetBlendShapeWeight(blendshapeIndex, Mathf.Lerp(0, 100, 0.15f * (1 - val)));
		}
	}

	/// <summary>
	/// Works in place, so each call expects freshly written expressions; repeated calls on the same
	/// data compound the 0.4 and 0.5 factors.
	/// </summary>
	private void ClampExpressionValue()
	{
		m_Avatar.m_Expressions[34] *= 0.4f;
		for (int i = 42; i < 47; i++)
		{
			m_Avatar.m_Expressions[i] *= 0.5f;
		}
		for (int i = 18; i < 21; i++)
		{
			float ctrl = m_Avatar.m_Expressions[i];
			// For example, 0.15 becomes 0 and 0.9 becomes 0.8.
			ctrl = ctrl > 0.2f ? ctrl : 0;
			ctrl = Mathf.Clamp(ctrl, 0, 0.8f);        // jaw
			m_Avatar.m_Expressions[i] = ctrl;
		}
		for (int i = 21; i < 42; i++)
		{
			float ctrl = m_Avatar.m_Expressions[i];
			ctrl = Mathf.Clamp(ctrl, 0, 0.45f);			// lip
			m_Avatar.m_Expressions[i] = ctrl;
		}
	}

	/// <summary>
	/// Runs up to the smaller of the expression and blend shape counts; each weight is 100 times
	/// the value minus 10, floored at 0, so 0.45 gives 35.
	/// </summary>
	private void SetBlendShapeValue()
	{
		for (int i = 14; i < STMobileAvatar.ExpressionCount && i < m_SkinMeshRenderer.sharedMesh.blendShapeCount; i++)
		{
			float val = m_Avatar.m_Expressions[i];
			val *= 100.0f;
			val = (val - 10f) > 0 ? (val - 10f) : 0;
			m_SkinMeshRenderer.SetBlendShapeWeight(i, val);
		}
	}

	/// <summary>
	/// Averages with the side's last value, rounds down to a multiple of 0.05 and snaps values
	/// above 0.6 to 1, then moves the bone that fraction along OffsetDir: exp 0.5 with last 0.37
	/// gives 0.435, then 0.4.
	/// </summary>
	private void InterpExpEyeBones(EyePinchState state, float exp, bool isLeft)
	{
		float lastExp = isLeft ? mLeftLastExp : mRightLastExp;
		float meanExp = (exp + lastExp) * 0.5f;
		meanExp = Mathf.Floor(meanExp * 100);
		meanExp -= meanExp % 5;
		meanExp *= 0.01f;
		meanExp = meanExp > 0.6f ? 1 : meanExp;
		state.EyeBone02.position = headJoint.TransformPoint(state.OriginPos02 + state.OffsetDir * meanExp);
		mLeftLastExp = isLeft ? exp : mLeftLastExp;
		mRightLastExp = !isLeft ? exp : mRightLastExp;
	}

	void OnDestroy() { }
}
