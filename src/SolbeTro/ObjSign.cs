/*
 * Editor marker that draws a 16-unit vertical line and a sphere of radius 0.5 at the object's
 * transform. The colour comes from SignType: green for StartOrEndPostion and red for
 * RoadSafeRebornPoint.
 */
using UnityEngine;

namespace SolbeTro
{
	public class ObjSign : MonoBehaviour
	{
		public enum SignType
		{
			StartOrEndPostion,
			RoadSafeRebornPoint}

		public SignType Type;

		private Color[] colors = new Color[]
		{
			Color.green,
			Color.red,
			Color.blue,
			Color.gray}

			;

		void OnDrawGizmos()
		{
			// The modulo keeps the index inside the colour array if there are more sign types than
			// colours.
			Gizmos.color = colors[(int)Type % colors.Length];
			Gizmos.matrix = transform.localToWorldMatrix;
			Gizmos.DrawLine(new Vector3(0f, -8, 0f), new Vector3(0f, 8, 0f));
			Gizmos.DrawSphere(Vector3.zero, 0.5f);
		}

	}
}
