/*
 * Copies HingeJoint2D settings to and from text and applies them to a GameObject's descendants.
 * Each joint becomes one StickmanJoint, and each is written as a JSON object on its own line.
 * Reading splits the text into lines, parses each line, and then matches entries to descendant
 * joints by name, ignoring case. Infinite values are kept as PositiveInfinity in StickmanJoint and
 * written to joints as float.MaxValue. The limits can be shifted by a child image's rotation, so
 * they are stored relative to that image.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public static class JointUtility {
    public class StickmanJoint {
        /// <summary>
        /// Sets every field directly, with no infinity mapping and no rotation offset.
        /// </summary>
        public StickmanJoint (string name, bool useMotor, float motorSpeed, float maxMotorTorque, bool useLimit, float limitMin, float limitMax, float breakForce, float breakTorque) {
            this.name = name;
            this.useMotor = useMotor;
            this.useLimit = useLimit;
            this.motorSpeed = motorSpeed;
            this.maxMotorTorque = maxMotorTorque;
            this.limitMin = limitMin;
            this.limitMax = limitMax;
            this.breakForce = breakForce;
            this.breakTorque = breakTorque;
        }

        /// <summary>
        /// When childImage names a child, both limits are shifted by that child's local z rotation.
        /// For example, limits -10..40 with a child at -30° are stored as -40..10.
        /// </summary>
        public StickmanJoint(HingeJoint2D joint, string childImage = null) {
            name = joint.transform.name;
            useMotor = joint.useMotor;
            useLimit = joint.useLimits;
            motorSpeed = inInfinity(joint.motor.motorSpeed);
            maxMotorTorque = inInfinity(joint.motor.maxMotorTorque);
            limitMin = inInfinity(joint.limits.min);
            limitMax = inInfinity(joint.limits.max);
            breakForce = inInfinity(joint.breakForce);
            breakTorque = inInfinity(joint.breakTorque);
            if (childImage != null) {
                Transform transform = joint.transform.Find(childImage);
                if (transform != null) {
                    // z taken with w kept non-negative, as q and -q are the same rotation.
                    float quaternionZ = transform.localRotation.z * Mathf.Sign(transform.localRotation.w);
                    float eulerZ = transform.localRotation.eulerAngles.z;
                    float zAngle = getZAngle(quaternionZ, eulerZ);
                    limitMin += zAngle;
                    limitMax += zAngle;
                }
            }
        }
        /// <summary>
        /// Turns the 0..360 Euler angle into a signed one, using the sign of the quaternion z. A
        /// child at -30° has eulerZ 330 and a negative z, so this returns -30. A child at +30°
        /// returns 30.
        /// </summary>
        private float getZAngle(float quaternionZ, float eulerZ) {
            if (quaternionZ >= 0) {
                return eulerZ;
            }
            return eulerZ - 360f;
        }
        public string name;
        public bool useMotor;
        public bool useLimit;
        public float motorSpeed;
        public float maxMotorTorque;
        public float limitMin;
        public float limitMax;
        public float breakForce;
        public float breakTorque;

		/// <summary>
		/// Maps float.MaxValue to PositiveInfinity, so infinite values read from a joint are stored
		/// in one form.
		/// </summary>
		float inInfinity(float value) {
            if (float.IsInfinity(value) || value == float.MaxValue) {
                return float.PositiveInfinity;
            } else {
                return value;
            }
		}
		/// <summary>
		/// Maps infinity back to float.MaxValue before the value is written to a joint.
		/// </summary>
		float outInfinity(float value) {
            if (float.IsInfinity(value)) {
                return float.MaxValue;
            } else {
                return value;
            }
        }

        /// <summary>
        /// The flags pick which groups are written, and useLimit and useMotor go with their groups.
        /// JointAngleLimits2D and JointMotor2D are structs, so each copy is edited and then
        /// assigned back. Without that assignment the joint would not change.
        /// </summary>
        public void applyToJoint(HingeJoint2D joint, bool limit = true, bool motor = true, bool breakforce = true) {
            if (limit) {
                JointAngleLimits2D limits = joint.limits;
                limits.min = outInfinity(this.limitMin);
                limits.max = outInfinity(this.limitMax);
                joint.limits = limits;
                joint.useLimits = this.useLimit;
            }
            if (motor) {
                JointMotor2D motorValue = joint.motor;
                motorValue.motorSpeed = outInfinity(this.motorSpeed);
                motorValue.maxMotorTorque = outInfinity(this.maxMotorTorque);
                joint.motor = motorValue;
                joint.useMotor = this.useMotor;
            }
            if (breakforce) {
                joint.breakForce = outInfinity(this.breakForce);
                joint.breakTorque = outInfinity(this.breakTorque);
            }
        }
    }

    public static void fromJson (GameObject gameObject ,string json) {
        StickmanJoint[] parameters = fromJson(json);
        applyJoints(gameObject, parameters);
    }

    /// <summary>
    /// Uses no childImage, so the limits are written without a rotation offset.
    /// </summary>
    public static string toJson(GameObject gameObject) {
        return JointUtility.toJson(getAllJoint(gameObject.getAllChildren()));
    }

    public static StickmanJoint[] fromJson(string json) {
        List<StickmanJoint> jointParameters = new List<StickmanJoint>();
        // Blank lines are skipped, which also covers the trailing newline that toJson writes.
        // Lines that parse to null are dropped.
        string[] joints = json.Split('\n');
        foreach (string joint in joints) {
            if (joint.Trim().Length == 0) {
                continue;
            }
            StickmanJoint jointParameter = JsonUtility.FromJson(joint, typeof(StickmanJoint)) as StickmanJoint;
            if (jointParameter != null) {
                jointParameters.Add(jointParameter);
            }
        }
        return jointParameters.ToArray();
    }

    /// <summary>
    /// Descendants with no HingeJoint2D, or with no entry matching their name, are left as they
    /// are.
    /// </summary>
    public static void applyJoints (GameObject gameObject, StickmanJoint[] joints) {
        GameObject[] list = gameObject.getAllChildren();
        foreach (var item in list) {
            HingeJoint2D joint = item.GetComponent<HingeJoint2D>();
            if (joint == null) {
                continue;
            }
            StickmanJoint jointPar = getJointByName(item.name, joints);
            if (jointPar != null) {
                jointPar.applyToJoint(joint);
            }
        }
    }
    /// <summary>
    /// Compares in lower case. When several entries share a name, the first one wins.
    /// </summary>
    static StickmanJoint getJointByName (string name, StickmanJoint[] joints) {
        foreach (var item in joints) {
            if (item.name.ToLower().Equals(name.ToLower())) {
                return item;
            }
        }
        return null;
    }

    public static StickmanJoint[] getAllJoint (GameObject[] list, string childImage = null) {
        List<StickmanJoint> jointParameters = new List<StickmanJoint>();
        foreach (var item in list) {
            HingeJoint2D joint = item.GetComponent<HingeJoint2D>();
            if (joint == null) {
                continue;
            }
            jointParameters.Add(new StickmanJoint(joint, childImage));
        }
        return jointParameters.ToArray();
    }

    static string toJson(StickmanJoint[] jointParameters) {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < jointParameters.Length; i++) {
            // Writes one JSON object per line, each followed by "\n", so fromJson can split the
            // text back into entries.
            stringBuilder.Append(JsonUtility.ToJson(jointParameters[i]) + "\n");
        }
        return stringBuilder.ToString();
    }
}
