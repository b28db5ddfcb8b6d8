/*
 * Stretches grid cells so that a fixed number of columns or rows fills the rect. With m_IsColumn
 * the column count is fixed and the rows come from the child count; otherwise the row count is
 * fixed and the columns are derived. The cell size is recomputed on every horizontal layout pass.
 */
using UnityEngine;

/// <summary>
/// 动态调节内部网络宽高 用于多列或多行的时候用
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Layout/Auto Grid Layout Group", 152)]
public class AutoGridLayout : UnityEngine.UI.GridLayoutGroup
{
    [SerializeField]
    private bool m_IsColumn;//是否是竖列，是的话m_Column有用

    [SerializeField]
    private int m_Column = 1;

    [SerializeField]
    private int m_Row = 1;

    public override void CalculateLayoutInputHorizontal()
    {
        base.CalculateLayoutInputHorizontal();
        float columns = -1;
        float rows = -1;
        if (m_IsColumn)
        {
            columns = m_Column;
            if (columns <= 0)
                columns = 1;
            rows = Mathf.CeilToInt((float)(transform.childCount / columns));
        }
        else
        {
            rows = m_Row;
            if (rows <= 0)
                rows = 1;
            // With 7 children and 3 rows, columns is 3; in a 600-wide rect with 10 spacing and no
            // padding, each cell is (600 - 20) / 3, about 193.3, wide. Counts below 1 were raised
            // to 1 just above.
            columns = Mathf.CeilToInt((float)(transform.childCount) / rows);
        }

        float cellHeight = rectTransform.rect.height - (rows - 1) * spacing.y - (padding.top + padding.bottom);
        float cellWidth = rectTransform.rect.width - (columns - 1) * spacing.x - (padding.right + padding.left);

        Vector2 cellSize = new Vector2(cellWidth / columns, cellHeight / rows);
        this.cellSize = cellSize;
    }
};
