/*
 * Each collision plays the hit clip at the voice volume and gives the body an upward impulse of
 * magnitude 10.
 */
using UnityEngine;
namespace FFmpeg.Demo.REC
{
	public class RecDemoBall : MonoBehaviour
	{
		public AudioClip ballHitSound;
		public AudioSource source;

		public Rigidbody body;
		
		[Range(0,1)]
		public float voice = 0.5f;
		
		void OnCollisionEnter(Collision collision)
		{
			source.PlayOneShot(ballHitSound,voice);
			
			body.AddForce(Vector3.up * 10,ForceMode.Impulse);
		}
	}
}
