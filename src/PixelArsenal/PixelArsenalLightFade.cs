/*
 * Dims a Light linearly to zero over life seconds and, if killAfterLife is set, destroys the
 * object once the light is out.
 */
using UnityEngine;

namespace PixelArsenal
{
		public class PixelArsenalLightFade : MonoBehaviour
		{
				private Light li;
				private float initIntensity;
				[Header ("Seconds to dim the light")]
				public float life = 0.2f;
				public bool killAfterLife = true;

				void Start ()
				{
						// Without a Light the object only logs a message, and Update does nothing.
						if (gameObject.GetComponent<Light> ()) {
								li = gameObject.GetComponent<Light> ();
								initIntensity = li.intensity;
						} else
								print ("No light object found on " + gameObject.name);
				}
	
				void Update ()
				{
						//Fade out light intensity
						if (gameObject.GetComponent<Light> ()) {
								// Each frame removes a share of the starting intensity. For
								// example, intensity 2, life 0.2 and a frame time of 0.02 remove
								// 0.2 per frame, reaching zero after about 10 frames.
								li.intensity -= initIntensity * (Time.deltaTime / life);

								if (killAfterLife && li.intensity <= 0) {
										Destroy (gameObject);
								}
						} else
								return;
				}

		}
}
