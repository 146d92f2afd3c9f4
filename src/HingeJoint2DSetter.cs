/*
 * Write-only properties that change the attached HingeJoint2D's motor flag, speed and maximum
 * torque, using the joint cached in Awake.
 */
using UnityEngine;

[RequireComponent (typeof(HingeJoint2D))]
public class HingeJoint2DSetter : MonoBehaviour
{
		HingeJoint2D joint;

		void Awake ()
		{
				joint = GetComponent<HingeJoint2D> ();
		}

		public bool UseMotor {
				set {
						joint.useMotor = value;
				}
		}

		public float MotorSpeed {
				set {
						// JointMotor2D is a struct read by value, so a new motor is built, the
						// untouched field is copied over, and the result is assigned back.
						JointMotor2D jointMotor2D = new JointMotor2D ();
						jointMotor2D.motorSpeed = value;
						jointMotor2D.maxMotorTorque = joint.motor.maxMotorTorque;
						joint.motor = jointMotor2D;
				}
		}

		public float MaximumMotorForce {
				set {
						JointMotor2D jointMotor2D = new JointMotor2D ();
						jointMotor2D.motorSpeed = joint.motor.motorSpeed;
						jointMotor2D.maxMotorTorque = value;
						joint.motor = jointMotor2D;
				}
		}
}
