/*
 * Draws an outline around a UI graphic by adding eight offset copies of its triangles behind the
 * original. ModifyMesh reads the vertex stream, scales the offset for best-fit Text, runs
 * ApplyShadow once per direction and writes the enlarged stream back. Each property setter marks
 * the graphic's vertices dirty so the mesh is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Effects/Extensions/Nicer Outline")]
	public class NicerOutline : BaseMeshEffect
	{
		[SerializeField]
		private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

		[SerializeField]
		private Vector2 m_EffectDistance = new Vector2(1f, -1f);

		[SerializeField]
		private bool m_UseGraphicAlpha = true;


		public Color effectColor
		{
			get
			{
				return this.m_EffectColor;
			}
			set
			{
				this.m_EffectColor = value;
				if (this.graphic != null)
				{
					this.graphic.SetVerticesDirty();
				}
			}
		}


		public Vector2 effectDistance
		{
			get
			{
				return this.m_EffectDistance;
			}
			set
			{
				// Each axis is clamped to ±600; for example, (900, -700) is stored as (600, -600).
				if (value.x > 600f)
				{
					value.x = 600f;
				}
				if (value.x < -600f)
				{
					value.x = -600f;
				}
				if (value.y > 600f)
				{
					value.y = 600f;
				}
				if (value.y < -600f)
				{
					value.y = -600f;
				}
				// Only this setter skips the rebuild when the clamped value is unchanged.
				if (this.m_EffectDistance == value)
				{
					return;
				}
				this.m_EffectDistance = value;
				if (this.graphic != null)
				{
					this.graphic.SetVerticesDirty();
				}
			}
		}

		public bool useGraphicAlpha
		{
			get
			{
				return this.m_UseGraphicAlpha;
			}
			set
			{
				this.m_UseGraphicAlpha = value;
				if (this.graphic != null)
				{
					this.graphic.SetVerticesDirty();
				}
			}
		}

		/// <summary>
		/// For each vertex in [start, end), this appends an unchanged copy at the end and turns the
		/// vertex in place into the shadow: it is offset by (x, y) and given the effect color. The
		/// unshifted copies therefore always sit after the shadows.
		/// </summary>
		protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			int neededCapacity = verts.Count * 2;
			if (verts.Capacity < neededCapacity)
			{
				verts.Capacity = neededCapacity;
			}
			for (int i = start; i < end; i++)
			{
				UIVertex vertex = verts[i];
				verts.Add(vertex);
				Vector3 position = vertex.position;
				position.x += x;
				position.y += y;
				vertex.position = position;
				Color32 shadowColor = color;
				if (this.m_UseGraphicAlpha)
				{
					// This scales in integer maths, so it cannot overflow; for example, effect
					// alpha 128 and vertex alpha 200 give 128*200/255 = 100, and a fully
					// transparent vertex gives 0.
					shadowColor.a = (byte)(shadowColor.a * verts[i].color.a / 255);
				}
				vertex.color = shadowColor;
				verts[i] = vertex;
			}
		}

		protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			// Each pass appends at most Count vertices, so doubling the capacity lets the Add
			// calls in the loop run without growing the list.
			int neededCapacity = verts.Count * 2;
			if (verts.Capacity < neededCapacity)
			{
				verts.Capacity = neededCapacity;
			}
			this.ApplyShadowZeroAlloc(verts, color, start, end, x, y);
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!this.IsActive())
			{
				return;
			}
			List<UIVertex> list = new List<UIVertex>();
			vh.GetUIVertexStream(list);
			Text text = base.GetComponent<Text>();
			float bestFitScale = 1f;
			if (text && text.resizeTextForBestFit)
			{
				// For example, a best-fit font size of 14 with a max size of 30 gives a scale of
				// 14/29 ≈ 0.48, so the outline shrinks with the text.
				bestFitScale = (float)text.cachedTextGenerator.fontSizeUsedForBestFit / (text.resizeTextMaxSize - 1);
			}
			float distanceX = this.effectDistance.x * bestFitScale;
			float distanceY = this.effectDistance.y * bestFitScale;
			// With N vertices, the first pass leaves shadows in [0, N) and originals in [N, 2N).
			// Each later pass shadows only the newest original block. The stream ends with 9N
			// vertices: eight shadow blocks, then the original, which is drawn on top.
			int start = 0;
			int count = list.Count;
			this.ApplyShadow(list, this.effectColor, start, list.Count, distanceX, distanceY);
			start = count;
			count = list.Count;
			this.ApplyShadow(list, this.effectColor, start, list.Count, distanceX, -distanceY);
			start = count;
			count = list.Count;
			this.ApplyShadow(list, this.effectColor, start, list.Count, -distanceX, distanceY);
			start = count;
			count = list.Count;
			this.ApplyShadow(list, this.effectColor, start, list.Count, -distanceX, -distanceY);
			start = count;
			count = list.Count;
			this.ApplyShadow(list, this.effectColor, start, list.Count, distanceX, 0f);
			start = count;
			count = list.Count;
			this.ApplyShadow(list, this.effectColor, start, list.Count, -distanceX, 0f);
			start = count;
			count = list.Count;
			this.ApplyShadow(list, this.effectColor, start, list.Count, 0f, distanceY);
			start = count;
			count = list.Count;
			this.ApplyShadow(list, this.effectColor, start, list.Count, 0f, -distanceY);
			// The vertex helper is cleared before the whole stream is added back, so the original
			// triangles are not duplicated.
			vh.Clear();
			vh.AddUIVertexTriangleStream(list);
		}
	}
}
