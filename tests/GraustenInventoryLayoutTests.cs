/*
 * Checks the Grausten layout through InventoryGui: each test gets a fresh plug-in and GUI, opens a
 * chest with Show, then calls Update so the patched postfix reshapes the panel. AssertLayout reads
 * the panel's height and y, both buttons' y, the backdrop's height and whether the grid scrolls,
 * and AssertOriginalLayout supplies the values InventoryGui.Awake builds.
 */
using ChestFlow.Runtime;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ChestFlow.Tests;

/// <summary>The stand-in's panel is 340 high and its grid panel 250: 3 rows of 70.</summary>
public class GraustenInventoryLayoutTests
{
    private readonly InventoryGui _gui;

    /// <summary>
    /// xUnit builds a new instance per test, so Enabled is bound anew each time and a value a test
    /// sets does not reach the next test.
    /// </summary>
    public GraustenInventoryLayoutTests()
    {
        Host.Start();
        _gui = new GameObject("InventoryGui").AddComponent<InventoryGui>();
    }

    [Fact]
    public void AnOpenGraustenChestShowsAllRowsUntilItCloses()
    {
        _gui.Show(Host.Chest("piece_chest_grausten", 8));
        _gui.Update();

        // (8 - 3) * 70 = 350 beats 8 * 70 + 2 - 250 = 312; the panel top stays, so it moves down 350 / 2.
        AssertLayout(690f, -175f, 315f + 350f, 260f + 350f, false);
        // The grid root holds all 8 rows of 70, set by InventoryGrid.UpdateInventory, apart from
        // the panel's growth.
        Assert.Equal(560f, _gui.ContainerGrid.m_gridRoot.rect.height);

        _gui.Hide();
        _gui.Update();

        AssertOriginalLayout();
        // With no current container, Update no longer refreshes the grid, so the root keeps its
        // last 560 while the layout reverts.
        Assert.Equal(560f, _gui.ContainerGrid.m_gridRoot.rect.height);
    }

    [Fact]
    public void TheLayoutIsLeftAloneWhenDisabledOrForAnotherChest()
    {
        // Disabled: even a Grausten chest leaves the layout as built.
        ModConfig.Enabled.Value = false;
        _gui.Show(Host.Chest("piece_chest_grausten", 8));
        _gui.Update();
        AssertOriginalLayout();

        ModConfig.Enabled.Value = true;
        // Enabled again, but the layout applies only to the Grausten prefab.
        _gui.Show(Host.Chest("piece_chest_wood", 8));
        _gui.Update();
        AssertOriginalLayout();
    }

    [Fact]
    public void ASecondGraustenChestGrowsFromTheOriginalLayout()
    {
        _gui.Show(Host.Chest("piece_chest_grausten", 8));
        _gui.Update();
        // Opened without a Hide in between, so the layout must be rebuilt from the original
        // values.
        _gui.Show(Host.Chest("piece_chest_grausten", 6));
        _gui.Update();

        // (6 - 3) * 70 = 210, added to the original 340 and not to the 690 of the first chest.
        AssertLayout(550f, -105f, 315f + 210f, 260f + 210f, false);
    }

    /// <summary>
    /// 340 panel centred at 0, stack-all at 315, 260 backdrop, scrolling on.
    /// </summary>
    private void AssertOriginalLayout() => AssertLayout(340f, 0f, 315f, 260f, true);

    private void AssertLayout(float panelHeight, float panelY, float stackAllY, float sunkenHeight, bool scrolls)
    {
        Assert.Equal(panelHeight, _gui.m_container.rect.height);
        Assert.Equal(panelY, _gui.m_container.anchoredPosition.y);
        // The take-all button is anchored at the panel's top, which does not move.
        Assert.Equal(-25f, ((RectTransform)_gui.m_takeAllButton.transform).anchoredPosition.y);
        Assert.Equal(stackAllY, ((RectTransform)_gui.m_stackAllButton.transform).anchoredPosition.y);
        // The backdrop is found by its object name under the panel.
        Assert.Equal(sunkenHeight, ((RectTransform)_gui.m_container.Find("sunken")).rect.height);
        // Once every row fits, the grid stops scrolling and its scrollbar is hidden; both come
        // back with the original layout.
        Assert.Equal(scrolls, _gui.ContainerGrid.GetComponent<ScrollRect>().vertical);
        Assert.Equal(scrolls, _gui.ContainerGrid.m_scrollbar.gameObject.activeSelf);
    }
}
