/*
 * Static helpers that set or shift a Transform's position, rotation and scale from loose x, y, z
 * floats or copy them from another Transform. They also cover a squared-distance check and layer
 * assignment down a whole hierarchy. World-space members write position, eulerAngles or rotation,
 * and the Local ones write their local counterparts.
 */
using UnityEngine;

    public static class TransformMgr
    {
		public static void SetPosition(Transform trans,float x,float y,float z)
		{
			trans.position = new Vector3(x,y,z);
		}
		public static void Move(Transform trans,  float x, float y, float z)
		{
			// The offset runs along world axes, so the object moves the same way whatever its
			// rotation or parent.
			trans.position += new Vector3(x, y, z);
		}
        public static void MoveLocal(Transform trans, float x, float y, float z)
        {
            trans.localPosition += new Vector3(x, y, z);
        }
        public static void SetLocalPosition(Transform trans, float x, float y, float z)
        {
            trans.localPosition = new Vector3(x,y,z);
        }
		public static void SetPositionA2B(Transform transA, Transform transB)
		{
			transA.position = transB.position;
		}
        public static void SetLocalPositionA2B(Transform transA, Transform transB)
        {
            transA.localPosition = transB.localPosition;
        }
        public static void SetPositionA2BFix(Transform transA, Transform transB, float x,float y,float z)
        {
            // The offset is in world axes, so B's rotation does not turn it; e.g. B at (1,0,0)
            // with offset (0,2,0) puts A at (1,2,0).
            transA.position = (transB.position + new Vector3(x,y,z));
        }
        public static void SetEulerAngle(Transform trans, float x, float y, float z)
        {
            trans.eulerAngles = new Vector3(x, y, z);
        }
        public static void SetLocalEulerAngle(Transform trans, float x, float y, float z)
        {
            trans.localEulerAngles = new Vector3(x, y, z);
        }
        public static void Rotate(Transform trans, float x, float y, float z)
        {
            // This adds to the current world Euler angles, so (0,15,0) called twice turns the
            // object 30 degrees about y.
            trans.eulerAngles += new Vector3(x,y,z);
        }
        public static void SetEulerAngleA2B(Transform transA, Transform transB)
        {
            transA.eulerAngles = transB.eulerAngles;
        }
        public static void SetEulerAngleA2BFix(Transform transA, Transform transB, float x,float y,float z)
        {
            transA.eulerAngles = (transB.eulerAngles + new Vector3(x,y,z));
        }
		public static void SetScale(Transform trans,float x,float y,float z)
		{
			trans.localScale = new Vector3(x,y,z);
		}
        /// <summary>
        /// 局部坐标旋转
        /// </summary>
        public static void SetLocalRotation(Transform trans,float x,float y,float z)
        {
            // The given angles are pre-multiplied onto the current local rotation, so the turn
            // adds to it about the parent's axes; (0,90,0) called twice adds 180 degrees.
            trans.localRotation = Quaternion.Euler(x,y,z) * trans.localRotation;
        }
        /// <summary>
        /// 设置物体的前方朝向方向
        /// </summary>
        /// <param name="tx">目标方向</param>
        /// <param name="ty">目标方向</param>
        /// <param name="tz">目标方向</param>
        public static void ForwardToRatation(Transform trans,float tx,float ty,float tz)
        {
            Vector3 tvNVector = new Vector3(tx, ty, tz);
            // FromToRotation gives the smallest rotation taking the current forward onto the
            // target direction; applied on the left it rotates in world space and changes the rest
            // of the orientation as little as possible.
            Quaternion rotation = Quaternion.FromToRotation(trans.forward, tvNVector);
            trans.rotation = (rotation * trans.rotation);
        }
        /// <summary>
        /// 以(cx,cy,cz)为中心，绕Y轴(0,1,0)每秒旋转15度
        /// </summary>
        /// <param name="cx">中心x</param>
        /// <param name="cy">中心y</param>
        /// <param name="cz">中心z</param>
        public static void RotateAround(Transform trans, float cx, float cy, float cz)
        {
            Vector3 tvCenter = new Vector3(cx, cy, cz);
            // The angle scales with frame time, so calling this once per frame gives 15 degrees
            // per second; at 60 frames per second each call turns 0.25 degrees.
            trans.RotateAround(tvCenter, Vector3.up, Time.deltaTime * 15);
        }
        /// <summary>
        /// 设置forward
        /// </summary>
        /// <param name="cx">世界坐标方向</param>
        public static void SetForward(Transform trans,float cx, float cy, float cz)
        {
            // Setting forward rebuilds the whole rotation from this one direction, unlike
            // ForwardToRatation, which turns the existing orientation.
            trans.forward = new Vector3(cx, cy, cz);
        }

        /// <summary>
        /// 计算对象与目标对象的距离的平方
        /// </summary>
        /// <param name="dx">距离方向</param>
        /// <param name="dy">距离方向</param>
        /// <param name="dz">距离方向</param>
        public static float SquareMagnitude(Transform source,float dx,float dy,float dz)
        {
            // The square root is skipped, so compare the result with a squared range, e.g. within
            // 3 units means at most 9.
            return (source.position - new Vector3(dx, dy, dz)).sqrMagnitude;
        }

        /// <summary>
        /// 设置物体的层
        /// </summary>
        public static void SetLayer(GameObject go, string layerName)
        {
            if (string.IsNullOrEmpty(layerName) || go == null)
            {
                return;
            }
            var layer = LayerMask.NameToLayer(layerName);
            SetLayerRecursively(go, layer);
        }

        /// <summary>
        /// 递归设置物体的层
        /// </summary>
        public static void SetLayerRecursively(GameObject go, int layer)
        {
            if (go == null)
            {
                return;
            }
            go.layer = layer;
            var transform = go.transform;
            // The child count is read once, and the recursion goes depth first through every
            // object below go.
            int childCount = transform.childCount;

            for (int i = 0; i < childCount; i++)
            {
                SetLayerRecursively(transform.GetChild(i).gameObject, layer);
            }
        }
    }
