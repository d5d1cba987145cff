/*
 * Virtualized list view: only rows inside the visible area exist as live cells. On each scroll,
 * rows that left the window go into a recycle pool, and newly visible rows are filled from that
 * pool or from fresh prefab copies. Initialize stores the bind callback, click callback and
 * prefab, then Reload resets the window and computes it from the current scroll offset. The
 * ScrollRect's value-changed listener repeats that computation on every scroll. Every row has the
 * same extent, rowHeight, along the scroll axis, so row index maps directly to position and the
 * content length is count times rowHeight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReusableScrollRect : CachedRectTransform
{
    /// <summary>
    /// Live cells ordered by row: _cells[k] shows row _start + k, covering the half-open window
    /// [_start, _end).
    /// </summary>
    readonly List<ReusableComponent> _cells = new List<ReusableComponent>();
    /// <summary>
    /// Inactive cells waiting for reuse; they stay parented under the content view.
    /// </summary>
    List<ReusableComponent> _recycleCells = new List<ReusableComponent>();
    RectTransform _contentView;
    ScrollRect _scrollRect;
    /// <summary>
    /// -1 marks an empty window, so after Reload every visible row counts as new and is appended.
    /// </summary>
    int _end = -1;
    Mask _mask;
    bool _isViewInit = false;

    int _count;
    int _start;
    Vector2 _size;
    Action<int, ReusableComponent> _delegate;
    Action<int> _onClick;
    ReusableComponent _prefab;
    /// <summary>
    /// Size of every row along the scroll axis; it is used as a divisor, so it must be nonzero.
    /// </summary>
    public int rowHeight = 1;
    public bool vertical = true;
    public Scrollbar scrollBar;

    public void Awake()
    {
        InitView();
    }

    void InitView()
    {
        // Runs once; Awake and Initialize both call this, whichever comes first.
        if (_isViewInit)
        {
            return;
        }

        _isViewInit = true;

        InitComponents();
        
        _scrollRect.horizontal = !vertical;
        _scrollRect.vertical = vertical;
        _scrollRect.content = _contentView;
        if (scrollBar != null)
        {
            if (vertical)
            {
                _scrollRect.verticalScrollbar = scrollBar;
            }
            else
            {
                _scrollRect.horizontalScrollbar = scrollBar;
            }
        }
        
        // Pivot at the top-left so content position zero shows the first row; vertical content
        // stretches across the width at the top edge, horizontal content stretches over the height
        // at the left edge.
        _contentView.pivot = new Vector2(0, 1f);
        _contentView.anchorMin = vertical ? new Vector2(0f, 1) : new Vector2(0, 0);
        _contentView.anchorMax = vertical ? new Vector2(1, 1) : new Vector2(0, 1);
        _contentView.anchoredPosition = Vector3.zero;
        _contentView.offsetMin = Vector3.zero;
        _contentView.offsetMax = Vector3.zero;

        _contentView.SetParent(transform, false);

        _scrollRect.onValueChanged.AddListener((pos) =>
        {
            OnScrollUpdated();
        });

        _mask.showMaskGraphic = true;
    }

    void InitComponents()
    {
        if (_contentView == null)
        {
            _contentView = new GameObject("ScrollRectContent").AddComponent<RectTransform>();
        }

        if (_mask == null)
        {
            _mask = gameObject.GetComponent<Mask>();
        }

        if (_mask == null)
        {
            // A Mask needs a Graphic on the same object to define its area, so an Image is added
            // if none exists.
            if (gameObject.GetComponent<Image>() == null)
            {
                gameObject.AddComponent<Image>();
            }
            _mask = gameObject.AddComponent<Mask>();
        }

        if (_scrollRect == null)
        {
            _scrollRect = gameObject.GetComponent<ScrollRect>();
        }

        if (_scrollRect == null)
        {
            _scrollRect = gameObject.AddComponent<ScrollRect>();
        }
    }

    public void ScrollsToTop()
    {
        if (_isViewInit == false)
        {
            return;
        }

        _contentView.anchoredPosition = Vector2.zero;
    }

    public void Initialize(int count, Action<int, ReusableComponent> @delegate, ReusableComponent prefab, Action<int> onClick = null)
    {
        if (!_isViewInit)
        {
            InitView();
        }

        _delegate = @delegate;
        _onClick = onClick;
        _prefab = prefab;

        Reload(count);
    }

    public void Reload(int count)
    {
        _count = count;
        _start = 0;
        // Every live cell goes to the pool before the list is cleared, so the following update
        // rebuilds the window from scratch.
        for (int i = 0, max = _cells.Count; i < max; ++i)
        {
            var cell = _cells[i];
            AddToRecycle(cell);
        }

        _cells.Clear();
        // Viewport size is captured only here, so a later resize takes effect on the next Reload.
        _size = rectTransform.rect.size;
        _end = -1;

        OnScrollUpdated();
    }
    void AddToRecycle(ReusableComponent cell)
    {
        Utility.SetActive(cell, false);
        _recycleCells.Add(cell);
    }
    ReusableComponent GetRecycle()
    {
        if (_recycleCells.Count == 0)
        {
            return null;
        }

        // The pool is used first-in first-out.
        var cell = _recycleCells[0];
        _recycleCells.RemoveAt(0);
        return cell;
    }

    void OnScrollUpdated()
    {
        int start, end;
        if (vertical)
        {
            start = 0;
            // Example: rowHeight 100, offset y 250, viewport height 400 gives start 2 and end (650
            // / 100) + 1 = 7, so rows 2 to 6 are live; end is then clamped to the row count, and a
            // count of 0 leaves the window empty.
            start = Math.Max(start, (int)(_contentView.anchoredPosition.y / rowHeight));
            end = (int)(_contentView.anchoredPosition.y + _size.y) / rowHeight + 1;
            end = Math.Min(end, _count);
        }
        else
        {
            start = 0;
            // Content moves left as the user scrolls, so x is negated to get a positive offset.
            start = Math.Max(start, (int)(-_contentView.anchoredPosition.x / rowHeight));
            end = (int)(-_contentView.anchoredPosition.x + _size.x) / rowHeight + 1;
            end = Math.Min(end, _count);
        }

        Refresh(start, end);
    }

    void Refresh(int newStart, int newEnd)
    {
        var a = 0;

        // Walks the old window with a as the matching slot in _cells and pools each row outside
        // the new window.
        for (var i = _start; i < _end; ++i)
        {
            if (i < newStart || i >= newEnd)
            {
                var cell = _cells[a];
                AddToRecycle(cell);
            }

            a++;
        }

        // Recycled cells are recognized by their inactive state and dropped, walking backwards so
        // removals don't shift unvisited entries; what remains is the overlap of old and new
        // windows, still in row order.
        for (int i = _cells.Count - 1; i >= 0; --i)
        {
            var cell = _cells[i];
            if (!cell.cachedGameObject.activeSelf)
            {
                _cells.RemoveAt(i);
            }
        }

        a = 0;

        for (var i = newStart; i < newEnd; ++i)
        {
            // Only rows newly entering the window are bound; rows already shown keep their cell
            // and content.
            if (i < _start || i >= _end)
            {
                ReusableComponent cell = GetRecycle();

                if (cell == null)
                {
                    cell = UnityEngine.Object.Instantiate(_prefab);
                }

                // Rows past the old window are appended; rows before it are inserted at the front
                // in ascending order via a, keeping _cells sorted. Example: old [5,9), new [3,7)
                // leaves cells for 5 and 6, then rows 3 and 4 go to slots 0 and 1.
                if (i > (_end - 1))
                {
                    _cells.Add(cell);
                }
                else
                {
                    _cells.Insert(a++, cell);
                }
                

                Utility.SetActive(cell, true);
                cell.rectTransform.SetParent(_contentView, false);

                if (vertical)
                {
                    // Rows run downward from the content's top-left pivot, so row i sits at -i *
                    // rowHeight.
                    cell.rectTransform.anchoredPosition = new Vector2(0, -i * rowHeight);
                }
                else
                {
                    cell.rectTransform.anchoredPosition = new Vector2(i * rowHeight, 0);
                }

                var button = cell.button;
                if (_onClick != null && button)
                {
                    // Copy of i, because the loop variable is shared by every iteration's closure.
                    int index = i;
                    // A reused cell still carries its previous row's listener, so that listener is
                    // cleared before rebinding.
                    button.onClick.RemoveAllListeners();
                    button.onClick.AddListener(() =>
                    {
                        // _onClick is read at click time, so a later Initialize replaces the
                        // callback even for cells bound earlier.
                        if (_onClick != null)
                        {
                            _onClick.Invoke(index);
                        }
                    });
                }

                if (_delegate != null)
                {
                    _delegate.Invoke(i, cell);
                }
            }
        }

        if (vertical)
        {
            // Content length comes from the full count so the scroll range covers all rows, not
            // just live cells.
            _contentView.sizeDelta = new Vector2(0, _count * rowHeight);
        }
        else
        {
            _contentView.sizeDelta = new Vector2(_count * rowHeight, 0);
        }
        _start = newStart;
        _end = newEnd;
    }

    public void MapCells(Action<ReusableComponent> mapFunction)
    {
        // Visits only live cells, in row order.
        for (var i = 0; i < _cells.Count; i++)
        {
            var cell = _cells[i];
            mapFunction(cell);
        }
    }
}
