/*
 * Smoothly follows a target with the camera, leading it horizontally in the direction it moves. A
 * calculation step stores the desired position in newPos, and an apply step moves the camera
 * there; inspector flags choose whether FixedUpdate, Update or LateUpdate runs each step. When a
 * ProCamera2D is on the same object, positioning goes through it and its pre- and post-move
 * callbacks; otherwise the transform is set directly.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class EvilCamera2DFollow : MonoBehaviour
{
		public Transform target;
		public float damping = 0.7f;
		public float lookAheadFactor = 3f;
		public float lookAheadReturnSpeed = 5f;
		public float lookAheadMoveThreshold = 0.04f;
		public bool calcInUpdate = false;
		public bool updateInUpdate = false;
		[Space]
		public bool calcInFixedUpdate = true;
		[Space]
		public bool updateInFixedUpdate = false;
		public bool calcInLateUpdate = false;
		public bool updateInLateUpdate = true;

		Vector3 newPos = Vector3.zero;

		private float m_OffsetZ;
		private Vector3 m_LastTargetPosition;
		private Vector3 m_CurrentVelocity;
		private Vector3 m_LookAheadPos;
		private ProCamera2D proCamera;

		private void Start ()
		{

				m_LastTargetPosition = target.position;
				// Keeps the camera's starting depth offset from the target, so following never
				// changes z.
				m_OffsetZ = (transform.position - target.position).z;
				proCamera = GetComponent<ProCamera2D> ();

				if (GetComponent<ClearParent> () == null) {
						transform.parent = null;
				}
		}

		/// <summary>
		/// Leaves at most one calc flag and one update flag set, with priority FixedUpdate, then
		/// Update, then LateUpdate; for example, checking both calcInUpdate and calcInLateUpdate
		/// keeps only calcInUpdate.
		/// </summary>
		void OnValidate ()
		{
				if (calcInFixedUpdate) {
						calcInUpdate = false;
						calcInLateUpdate = false;
				}
				if (calcInUpdate) {
						calcInFixedUpdate = false;
						calcInLateUpdate = false;
				}

				if (calcInLateUpdate) {
						calcInUpdate = false;
						calcInFixedUpdate = false;
				}

				if (updateInFixedUpdate) {
						updateInUpdate = false;
						updateInLateUpdate = false;
				}
				if (updateInUpdate) {
						updateInFixedUpdate = false;
						updateInLateUpdate = false;
				}

				if (updateInLateUpdate) {
						updateInUpdate = false;
						updateInFixedUpdate = false;
				}
		}

		void CalculateCameraPosition ()
		{
				
				var xmoveDelta = (target.position - m_LastTargetPosition).x;
				// Example: with lookAheadFactor 3, a 0.1 rightward move since the last calculation
				// gives a look-ahead of (3,0,0); moves of 0.04 or less let it decay toward zero at
				// lookAheadReturnSpeed units per second.
				var updateLookAheadTarget = Mathf.Abs (xmoveDelta) > lookAheadMoveThreshold;
				if (updateLookAheadTarget) {
						m_LookAheadPos = lookAheadFactor * Vector3.right * Mathf.Sign (xmoveDelta);
				} else {
						m_LookAheadPos = Vector3.MoveTowards (m_LookAheadPos, Vector3.zero, Time.deltaTime * lookAheadReturnSpeed);
				}
				var aheadTargetPos = target.position + m_LookAheadPos + Vector3.forward * m_OffsetZ;

				// damping is the SmoothDamp smoothing time, and m_CurrentVelocity must persist
				// between calls for the motion to stay continuous.
				newPos = Vector3.SmoothDamp (transform.position, aheadTargetPos, ref m_CurrentVelocity, damping);
				
				m_LastTargetPosition = target.position;
		}

		void UpdatePosition (float deltaTime)
		{
				if (proCamera) {
						if (proCamera.PreMoveUpdate != null)
								proCamera.PreMoveUpdate (deltaTime);					

						proCamera.MoveCameraInstantlyToPosition (newPos);
				
						if (proCamera.PostMoveUpdate != null)
								proCamera.PostMoveUpdate (deltaTime);
				} else {
						// Set the position of the camera on the x, y, and z axis
						transform.position = newPos;
				}
		}

		void FixedUpdate ()
		{
				if (calcInFixedUpdate) {
						CalculateCameraPosition ();
				}
				if (updateInFixedUpdate) {
						UpdatePosition (Time.fixedDeltaTime);
				}
		}

		void Update ()
		{
				if (calcInUpdate) {
						CalculateCameraPosition ();
				}
				if (updateInUpdate) {
						UpdatePosition (Time.deltaTime);
				}
		}

		void LateUpdate ()
		{
				if (calcInLateUpdate) {
						CalculateCameraPosition ();
				}
				if (updateInLateUpdate) {
						UpdatePosition (Time.deltaTime);
				}
		}
}
