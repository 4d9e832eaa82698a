/*
 * Runs a paged horizontal scroll view with a scroll bar and one toggle per page. Dragging the
 * touch panel works out the current page from the bar value and checks its toggle. Releasing
 * starts a coroutine that eases the bar to that page, and pressing again stops it. Init sets the
 * per-page gap that both paths rely on, so it must run before any drag.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager2 : MonoBehaviour {

    public delegate void DelegateInt(int i);

    private float trainScrollGap;

    public int curTrainIndex;

    public UIScrollBar draggablePanelScrollBarTrain;

    public UIToggle[] checkboxTrains;

    public GameObject touchPanelOfTrain;

    public UIScrollView uidraggablepanel;

    public DelegateInt delegatePageChange;

    public int maxTrainPageCount = 3;

    void Start () {
        uidraggablepanel.ResetPosition();
        Init();
    }

    public void Init()
    {
        // With 3 pages the gap is 0.5, so the pages sit at bar values 0, 0.5 and 1.
        trainScrollGap = 1f / (maxTrainPageCount - 1);
    }

    void Next()
    {
        PlayerPrefs.SetInt("parent_isshow_tutorial", 1);
        Destroy(gameObject);
    }

    void OnEnable()
    {
        UIEventListener.Get(touchPanelOfTrain).onDrag += DelegateTrainPanelDrag;
        UIEventListener.Get(touchPanelOfTrain).onPress += DelegateTrainPanelPress;
        // DelegateChange checks the toggle of the page that the settle coroutine is heading to.
        delegatePageChange += DelegateChange;
    }

    void OnDisable()
    {
        if (touchPanelOfTrain != null)
        {
            UIEventListener.Get(touchPanelOfTrain).onDrag -= DelegateTrainPanelDrag;
        }
        if (touchPanelOfTrain != null)
        {
            UIEventListener.Get(touchPanelOfTrain).onPress -= DelegateTrainPanelPress;
        }
    }

    void DelegateTrainPanelDrag(GameObject go, Vector2 delta)
    {
        if (!draggablePanelScrollBarTrain.enabled)
        {
            draggablePanelScrollBarTrain.enabled = true;
        }
        // Clear the old page's toggle before the index is recomputed, so it does not stay checked.
        checkboxTrains[curTrainIndex].isChecked = false;
        // Rounding leans with drag direction. With delta.x >= 0 the next page is taken only past
        // 90% of the gap, otherwise past 10%. For example, bar 0.3 with gap 0.5 gives position 0.6
        // and floor 0; dragging left, 0.6 exceeds 0.1, so the page becomes 1.
        float pagePosition = draggablePanelScrollBarTrain.value / trainScrollGap;
        curTrainIndex = Mathf.FloorToInt(pagePosition);
        float threshold = delta.x >= 0 ? 0.9f : 0.1f;
        if (pagePosition - curTrainIndex >= threshold)
        {
            curTrainIndex++;
        }
        checkboxTrains[curTrainIndex].isChecked = true;
    }

    void DelegateTrainPanelPress(GameObject go, bool isPressed)
    {
        if (!isPressed)
        {
            // Started by name so the StopCoroutine call with the same name can cancel it on the
            // next press.
            StartCoroutine("DeltaScrollToTrainPage");
        }
        else
        {
            StopCoroutine("DeltaScrollToTrainPage");
        }
    }

    IEnumerator DeltaScrollToTrainPage()
    {
        float targetValue = curTrainIndex * trainScrollGap;
        // The direction is fixed once at the start. Each frame the bar moves 2 units per second
        // toward the target and is clamped there, so the exact-equality loop ends.
        bool isUndered = draggablePanelScrollBarTrain.value < targetValue;
        if (delegatePageChange != null)
        {
            delegatePageChange(curTrainIndex);
        }
        while (draggablePanelScrollBarTrain.value != targetValue)
        {
            if (isUndered)
            {
                draggablePanelScrollBarTrain.value += Time.deltaTime * 2;
                if (draggablePanelScrollBarTrain.value > targetValue)
                {
                    draggablePanelScrollBarTrain.value = targetValue;
                }
            }
            else
            {
                draggablePanelScrollBarTrain.value -= Time.deltaTime * 2;
                if (draggablePanelScrollBarTrain.value < targetValue)
                {
                    draggablePanelScrollBarTrain.value = targetValue;
                }
            }
            yield return null;
        }
    }

    void DelegateChange(int index)
    {
        checkboxTrains[index].isChecked = true;
    }

    /// <summary>
    /// Steps one page back or forward and jumps the bar straight there, sizing the bar handle to
    /// one page's share.
    /// </summary>
    IEnumerator MovePlan(bool back)
    {
        if (!draggablePanelScrollBarTrain.enabled)
        {
            draggablePanelScrollBarTrain.enabled = true;
        }
        draggablePanelScrollBarTrain.barSize = 1f / maxTrainPageCount;
        float targetValue;
        if (back)
        {
            targetValue = (curTrainIndex - 1) * trainScrollGap;
            curTrainIndex--;
        }
        else
        {
            targetValue = (curTrainIndex + 1) * trainScrollGap;
            curTrainIndex++;
        }
        if (draggablePanelScrollBarTrain.value != targetValue)
        {
            draggablePanelScrollBarTrain.value = targetValue;
            yield return null;
        }
    }
}
