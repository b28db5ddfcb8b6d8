/*
 * Wraps text in a rich-text color tag chosen by quality level, indexing the color table by the
 * QualityType's integer value.
 */
using UnityEngine;

namespace SolbeTro
{
	public class TextQuality {
		// 白色 绿色 蓝色 紫色 黄色 红色
		static string[] stringColors = new string[]{"ffffff", "149c00", "089494", "f62ef8", "fbee20", "f74f22"};
	
		/// <summary>
		/// Sets the color of the text.
		/// 设置文字颜色.
		/// </summary>
		/// <returns>The text color.</returns>
		/// <param name="s">文字字符串.String.</param>
		/// <param name="type">品阶类型.Type.</param>
		//ugui之后的颜色代码设置
		public static string SetTextColor(string s, QualityType type)
		{
			int index = (int) type;
			// Out-of-range quality values get a fixed fallback color instead of throwing.
			if (index < 0 || index >= stringColors.Length) {
				return "<color=#FFffff>" +s + "</color>";
			}
			return "<color=#" + stringColors[(int)type] + ">"+ s + "</color>";
		}
	}
}
