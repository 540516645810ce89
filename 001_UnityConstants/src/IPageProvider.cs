/*
 * Supplies pages by index, reports their count and spacing, and takes removed pages back.
 */
using UnityEngine;

public interface IPageProvider
{
    float GetSpacing();

    int GetNumberOfPages();

    RectTransform ProvidePage(int index);
    void RemovePage(int index, RectTransform page);
}
