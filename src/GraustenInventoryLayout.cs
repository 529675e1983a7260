/*
 * Update is called against the open InventoryGui: it builds one LayoutState per gui-and-container
 * pair and reapplies it on each call, and restores the layout when any precondition fails.
 * LayoutState snapshots the panel, header buttons, sunken backdrop and scroll settings. Each
 * RectState keeps a rect's original size and anchored position, so Resize and MoveHeader always
 * work from those values and Restore returns to them exactly. Because _state is a single static
 * field, only one chest layout is adjusted at a time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ChestFlow.Runtime;

/// <summary>
/// Grausten chest inventories can be taller than the container panel. While
/// such a chest is open, the panel and its header elements are enlarged so all
/// rows show at once and the scrollbar is hidden; the original layout is
/// restored afterwards. The saved item grid and inventory size are never changed.
/// </summary>
internal static class GraustenInventoryLayout
{
    /// <summary>
    /// Extra height added on top of the content height when the growth is computed.
    /// </summary>
    private const float ScrollBuffer = 2f;

    private static LayoutState? _state;

    internal static void Update(InventoryGui gui)
    {
        Container? container = InventoryAccess.CurrentContainer(gui);
        InventoryGrid grid = gui.ContainerGrid;
        if (!Plugin.IsActive || !ModConfig.Enabled.Value || !InventoryGui.IsVisible() ||
            !ChestUpgradeService.IsGraustenChest(container) ||
            gui.m_container == null || !gui.m_container.gameObject.activeSelf ||
            grid == null || grid.m_gridRoot == null || container == null ||
            grid.GetInventory() != container.GetInventory())
        {
            Restore(gui);
            return;
        }

        if (_state == null || _state.Gui != gui || _state.Container != container)
        {
            // A different gui or container invalidates the snapshot; restoring first stops the new
            // snapshot from capturing sizes that are already enlarged.
            Restore();
            RectTransform panel = (RectTransform)grid.transform;
            ScrollRect? scroll = grid.GetComponent<ScrollRect>();
            // Layouts without the expected parent, vertical stretch anchoring or viewport are left
            // alone, since the growth arithmetic assumes them; _state stays null, so the next call
            // checks again.
            if (panel.parent != gui.m_container || scroll == null ||
                panel.anchorMin.y != 0f || panel.anchorMax.y != 1f ||
                (scroll.viewport != null && scroll.viewport != panel) ||
                grid.m_elementSpace <= 0f) return;

            // The panel height is captured before any resize and serves as the fixed viewport
            // height for every later Apply.
            _state = new LayoutState(gui, container, grid, scroll, panel.rect.height);
        }

        _state.Apply();
    }

    internal static void Restore(InventoryGui? gui = null)
    {
        if (_state == null || (gui != null && _state.Gui != gui)) return;
        _state.Restore();
        _state = null;
    }

    private sealed class LayoutState
    {
        internal readonly InventoryGui Gui;
        internal readonly Container Container;
        private readonly InventoryGrid _grid;
        private readonly ScrollRect _scroll;
        private readonly bool _vertical;
        private readonly bool _scrollbarVisible;
        private readonly float _viewportHeight;
        private readonly RectState _panel;
        private readonly RectState? _takeAll;
        private readonly RectState? _stackAll;
        private readonly RectState? _sunken;

        internal LayoutState(InventoryGui gui, Container container, InventoryGrid grid, ScrollRect scroll, float viewportHeight)
        {
            Gui = gui;
            Container = container;
            _grid = grid;
            _scroll = scroll;
            _vertical = scroll.vertical;
            _scrollbarVisible = grid.m_scrollbar != null && grid.m_scrollbar.gameObject.activeSelf;
            _viewportHeight = viewportHeight;
            _panel = new RectState(gui.m_container);
            _takeAll = Header(gui.m_takeAllButton, gui.m_container);
            _stackAll = Header(gui.m_stackAllButton, gui.m_container);

            RectTransform? sunken = gui.m_container.Find("sunken") as RectTransform;
            // Only a backdrop anchored at a single height is resized; a vertically stretched one
            // already follows the panel's size.
            if (sunken != null && sunken.anchorMin.y == sunken.anchorMax.y)
                _sunken = new RectState(sunken);
        }

        internal void Apply()
        {
            int height = Container.GetInventory().GetHeight();
            float space = _grid.m_elementSpace;
            float contentHeight = height * space;
            // Example: with a viewport of 300, element space 70 and 6 rows, 4 lines fit, so grow
            // is 140; the buffer check gives 420 + 2 - 300 = 122, so grow stays 140.
            int visibleLines = Mathf.FloorToInt(_viewportHeight / space);
            float grow = Mathf.Max(0f, (height - visibleLines) * space);
            grow = Mathf.Max(grow, contentHeight + ScrollBuffer - _viewportHeight);

            // The offset keeps the panel's top edge in place: with a pivot y of 1 the offset is
            // zero, and with 0.5 the panel shifts down by half the growth.
            _panel.Resize(grow, -grow * (1f - _panel.Rect.pivot.y));
            // MoveHeader adds the growth times one minus the anchor, for example the full growth
            // for an anchor of 0 and none for 1, which cancels the downward shift the enlarged
            // panel gives to lower anchors.
            _takeAll?.MoveHeader(grow);
            _stackAll?.MoveHeader(grow);
            _sunken?.Resize(grow, 0f);

            _grid.m_gridRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, contentHeight);
            _scroll.vertical = false;
            _scroll.StopMovement();
            if (_grid.m_scrollbar != null) _grid.m_scrollbar.gameObject.SetActive(false);
            _grid.ResetView();
        }

        internal void Restore()
        {
            _panel.Restore();
            _takeAll?.Restore();
            _stackAll?.Restore();
            _sunken?.Restore();
            // These null checks cover UI objects that were destroyed while the state was held.
            if (_scroll != null)
            {
                _scroll.vertical = _vertical;
                _scroll.StopMovement();
            }
            if (_grid != null)
            {
                if (_grid.m_scrollbar != null) _grid.m_scrollbar.gameObject.SetActive(_scrollbarVisible);
                if (_grid.m_gridRoot != null && _grid.GetInventory() != null)
                {
                    _grid.m_gridRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _grid.GetInventory().GetHeight() * _grid.m_elementSpace);
                    _grid.ResetView();
                }
            }
        }

        private static RectState? Header(Button button, RectTransform panel)
        {
            RectTransform? rect = button != null ? button.transform as RectTransform : null;
            // Buttons under another parent or stretched vertically are left where they are.
            return rect != null && rect.parent == panel && rect.anchorMin.y == rect.anchorMax.y ? new RectState(rect) : null;
        }
    }

    private sealed class RectState
    {
        internal readonly RectTransform Rect;
        private readonly Vector2 _size;
        private readonly Vector2 _position;
        internal RectState(RectTransform rect) { Rect = rect; _size = rect.sizeDelta; _position = rect.anchoredPosition; }
        internal void Resize(float height, float offset) { Rect.sizeDelta = _size + new Vector2(0f, height); Rect.anchoredPosition = _position + new Vector2(0f, offset); }
        internal void MoveHeader(float height) { Rect.anchoredPosition = _position + new Vector2(0f, height * (1f - Rect.anchorMin.y)); }
        internal void Restore() { if (Rect == null) return; Rect.sizeDelta = _size; Rect.anchoredPosition = _position; }
    }
}
