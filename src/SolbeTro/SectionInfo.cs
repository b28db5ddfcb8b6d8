using UnityEngine;

namespace SolbeTro
{
	/// <summary>
	/// 段落信息
	/// </summary>
	public class SectionInfo
	{
		/// <summary>
		/// 重设父节点
		/// </summary>
		public Transform Parent;
		/// <summary>
		/// 段碰撞点组的距离
		/// </summary>
		public float SectionColDistance = 6f;
		/// <summary>
		/// 位置
		/// </summary>
		public Vector3 Pos = Vector3.zero;

	}
}
