using UnityEngine;

/// <summary>
/// A container of hero rows (a scroll content). UpdateInfoPanels refreshes every row it holds and
/// stacks the shown rows top-down, sizing the container's height to fit them.
/// </summary>
public class HeroePanelAutoSize : MonoBehaviour {

    public float panelHeight = 160f;
    public float spacing = 10f;

    public void UpdateInfoPanels()
    {
        float y = 0f;
        foreach (HeroPanel panel in GetComponentsInChildren<HeroPanel>(true))
        {
            if (!panel.gameObject.activeSelf)
                continue;
            // Rows that have not started yet have no hero reference, and UpdateInfo skips them.
            panel.UpdateInfo();
            panel.transform.localPosition = new Vector3(panel.transform.localPosition.x, -y, panel.transform.localPosition.z);
            y += panelHeight + spacing;
        }

        RectTransform rt = transform as RectTransform;
        if (rt != null)
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, Mathf.Max(0f, y - spacing));
    }
}
