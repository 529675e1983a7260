// Stand-in for the game's types that ChestFlow uses. The inventory GUI lays out its container panel
// as the game does: a scrolling grid panel, two header buttons and a "sunken" backdrop.
using System;
using UnityEngine;
using UnityEngine.UI;

public struct Vector2i
{
    public int x, y;
    public Vector2i(int x, int y) { this.x = x; this.y = y; }
}

public class Inventory
{
    private readonly int m_width, m_height;
    public Inventory(int width, int height) { m_width = width; m_height = height; }
    public int GetWidth() => m_width;
    public int GetHeight() => m_height;
}

public class ZDO
{
    private readonly int m_prefab;
    public ZDO(int prefab) => m_prefab = prefab;
    public int GetPrefab() => m_prefab;
}

/// <summary>Its object's name is the prefab name, whose hash the ZDO carries.</summary>
public class ZNetView : MonoBehaviour
{
    private ZDO m_zdo;
    private void Awake() => m_zdo = new ZDO(gameObject.name.GetStableHashCode());
    public bool IsValid() => m_zdo != null;
    public ZDO GetZDO() => m_zdo;
}

public class Container : MonoBehaviour
{
    public Inventory m_inventory;
    public Inventory GetInventory() => m_inventory;
}

public class Player : MonoBehaviour
{
    public static Player m_localPlayer;
    private readonly Inventory m_inventory = new(8, 4);
    public Inventory GetInventory() => m_inventory;
}

public class InventoryGrid : MonoBehaviour
{
    public RectTransform m_gridRoot;
    public float m_elementSpace = 70f;
    public Scrollbar m_scrollbar;
    private Inventory m_inventory;

    public Inventory GetInventory() => m_inventory;

    /// <summary>The grid root is as tall as the inventory's rows.</summary>
    internal void UpdateInventory(Inventory inventory)
    {
        m_inventory = inventory;
        m_gridRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, inventory.GetHeight() * m_elementSpace);
    }

    /// <summary>Nothing is scrolled here, so the view is always at its start.</summary>
    public void ResetView() { }
}

public class InventoryGui : MonoBehaviour
{
    private static bool s_visible;
    public RectTransform m_container;
    public Button m_takeAllButton, m_stackAllButton;
    private Container m_currentContainer;

    public InventoryGrid ContainerGrid { get; private set; }

    public static bool IsVisible() => s_visible;

    /// <summary>A 340 high panel holds a 250 high grid panel: three rows of 70.</summary>
    private void Awake()
    {
        m_container = Ui("container", null, 0.5f, 0.5f, new Vector2(570f, 340f), default);
        m_container.gameObject.SetActive(false);
        RectTransform panel = Ui("ContainerGrid", m_container, 0f, 1f, new Vector2(550f, -90f), default,
            typeof(ScrollRect), typeof(InventoryGrid));
        ContainerGrid = panel.GetComponent<InventoryGrid>();
        ContainerGrid.m_gridRoot = Ui("Root", panel, 1f, 1f, default, default);
        ContainerGrid.m_scrollbar = Ui("Scrollbar", panel, 0f, 1f, new Vector2(10f, 0f), default, typeof(Scrollbar))
            .GetComponent<Scrollbar>();
        m_takeAllButton = Ui("TakeAll", m_container, 1f, 1f, new Vector2(100f, 30f), new Vector2(60f, -25f), typeof(Button))
            .GetComponent<Button>();
        m_stackAllButton = Ui("StackAll", m_container, 0f, 0f, new Vector2(100f, 30f), new Vector2(-60f, 315f), typeof(Button))
            .GetComponent<Button>();
        Ui("sunken", m_container, 1f, 1f, new Vector2(550f, 260f), new Vector2(0f, -40f));
    }

    public void Show(Container container) => Open(container);
    public void Hide() => Open(null);

    private void Open(Container container)
    {
        s_visible = container != null;
        m_currentContainer = container;
        m_container.gameObject.SetActive(s_visible);
    }

    /// <summary>Called by the host each frame: the open container's inventory goes to the grid.</summary>
    public void Update()
    {
        if (m_currentContainer != null) ContainerGrid.UpdateInventory(m_currentContainer.GetInventory());
    }

    private static RectTransform Ui(string name, Transform parent, float anchorMinY, float anchorMaxY,
        Vector2 size, Vector2 position, params Type[] components)
    {
        var rect = (RectTransform)new GameObject(name, [typeof(RectTransform), .. components]).transform;
        rect.SetParent(parent);
        rect.anchorMin = new Vector2(0.5f, anchorMinY);
        rect.anchorMax = new Vector2(0.5f, anchorMaxY);
        rect.sizeDelta = size;
        rect.anchoredPosition = position;
        return rect;
    }
}

public static class StringExtensionMethods
{
    /// <summary>A hash that stays the same across runs and machines (32-bit FNV-1a).</summary>
    public static int GetStableHashCode(this string text)
    {
        uint hash = 2166136261;
        foreach (char c in text) hash = (hash ^ c) * 16777619;
        return (int)hash;
    }
}
