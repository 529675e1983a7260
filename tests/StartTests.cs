/*
 * Checks the config setup Plugin.Awake runs: a legacy com.jg224.chestflow.cfg is renamed to the
 * GUID-named file only when that file is missing, and Enabled is read from whichever file is kept.
 */
using System.IO;
using ChestFlow.Runtime;
using Xunit;

namespace ChestFlow.Tests;

public class StartTests
{
    [Fact]
    public void AwakeRenamesTheLegacyConfigAndBindsEnabledFromIt()
    {
        string folder = Host.NewFolder();
        File.WriteAllText(Path.Combine(folder, "com.jg224.chestflow.cfg"), "[General]\nEnabled = false\n");

        // Console is captured because the rename notice goes through the plug-in's logger.
        string log = Host.CaptureConsole(() => Host.Start(folder));

        // The folder ends with just the renamed file.
        Assert.Equal([Path.Combine(folder, "jg224.chestflow.cfg")], Directory.GetFiles(folder));
        Assert.Contains("Renamed legacy config com.jg224.chestflow.cfg to jg224.chestflow.cfg.", log);
        Assert.False(ModConfig.Enabled.Value);
        Assert.True(Plugin.IsActive);
    }

    [Fact]
    public void AwakeKeepsTheCurrentConfigAndLeavesTheLegacyOneAlone()
    {
        string folder = Host.NewFolder();
        string legacy = Path.Combine(folder, "com.jg224.chestflow.cfg");
        File.WriteAllText(legacy, "[General]\nEnabled = true\n");
        File.WriteAllText(Path.Combine(folder, "jg224.chestflow.cfg"), "[General]\nEnabled = false\n");

        Host.Start(folder);

        // The legacy file is untouched, and its Enabled = true does not override the current
        // file's false.
        Assert.Equal("[General]\nEnabled = true\n", File.ReadAllText(legacy));
        Assert.False(ModConfig.Enabled.Value);
    }
}
