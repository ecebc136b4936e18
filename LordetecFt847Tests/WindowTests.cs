/*
 * Exercises the real MainForm and the files stored beside the executable or in the temp directory.
 * The window tests delete settings.json before and after each run, so every form starts from
 * default settings and no state leaks between tests. Controls are found by name, and their
 * captions, the saved JSON, the preset snapping, the DPI-scaled compact layout plan and the
 * single-instance lock are all checked against expected values.
 */
using System.Windows.Forms;
using Lordetec.Ft847.App;
using Lordetec.Ft847.Settings;
using Lordetec.Ft847.SingleInstance;

namespace Lordetec.Ft847.Tests;

/// <summary>The window itself (runs under Xvfb) and what it stores beside the executable.</summary>
public class WindowTests
{
    /// <summary>
    /// Both MainForm and these tests use this file, so any settings.json already beside the test
    /// binaries is deleted.
    /// </summary>
    private static readonly string SettingsPath = Path.Combine(AppContext.BaseDirectory, "settings.json");

    [Fact]
    public void Choosing_a_language_relabels_the_window_and_saves_the_choice()
    {
        File.Delete(SettingsPath);
        try
        {
            using var form = new MainForm();
            form.Show();
            // DoEvents lets the form finish loading and applying settings before its controls are
            // read.
            Application.DoEvents();
            var sat = (CheckBox)form.Controls.Find("sat", true).Single();
            var language = (ComboBox)form.Controls.Find("language", true).Single();
            Assert.Equal("FT-847 im SAT-Modus?", sat.Text);

            // Changing the combo selection alone must relabel every control at once and write the
            // language to the settings file. No explicit save call is made.
            language.SelectedIndex = language.Items.IndexOf("English");

            Assert.Equal("FT-847 in SAT mode?", sat.Text);
            Assert.Equal("Busy limit", form.Controls.Find("busyLabel", true).Single().Text);
            Assert.Equal("English", SettingsStore.Load(SettingsPath).Language);
            form.Close();
        }
        finally
        {
            File.Delete(SettingsPath);
        }
    }

    /// <summary>
    /// The typed text is always saved as FrequencyA. Only a frequency the validator accepts is
    /// added to the favourites, normalised to six decimals. The default list has one entry, so it
    /// grows to two. 150 MHz lies outside the European 2 m range.
    /// </summary>
    [Theory]
    [InlineData("145.500", true)]
    [InlineData("150.000", false)]
    public void Closing_the_window_remembers_only_an_accepted_frequency(string typed, bool remembered)
    {
        File.Delete(SettingsPath);
        try
        {
            using (var form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                form.Controls.Find("vhf", true).Single().Text = typed;
                form.Close();
            }

            var saved = SettingsStore.Load(SettingsPath);
            Assert.Equal(typed, saved.FrequencyA);
            Assert.Equal(remembered, saved.VhfFavorites.Contains("145.500000"));
            Assert.Equal(remembered ? 2 : 1, saved.VhfFavorites.Count);
        }
        finally
        {
            File.Delete(SettingsPath);
        }
    }

    [Fact]
    public void Off_preset_timings_are_snapped_and_described_in_the_language()
    {
        // 2000 ms ties between 1000 and 3000 and snaps down. 100 s becomes the 1 min preset. 7 min
        // snaps to 0, which is shown as OFF.
        var settings = new OperatorSettings { DwellMs = 2000, StuckBusySeconds = 100, SupervisoryMinutes = 7 };

        var snaps = settings.SnapToNearestPresets();

        Assert.Equal(1000, settings.DwellMs);
        Assert.Equal(60, settings.StuckBusySeconds);
        Assert.Equal(0, settings.SupervisoryMinutes);
        // The snap descriptions come in the order dwell, shut-down timer, busy limit, not in the
        // order the properties were set.
        Assert.Equal(new[] { "Verweilzeit: saved 2000 ms, using 1 s.", "Abschalten nach: saved 7 min, using OFF.",
                             "Belegt max.: saved 100 s, using 1 min." },
                     snaps.Select(snap => snap.Text(UiLanguage.English)));
        Assert.Null(OperatorSettings.TimingError(settings));
    }

    [Fact]
    public void Compact_layout_fits_the_widest_row_and_scales_with_dpi()
    {
        // The fake measurer scales width with text length, point size and dpi/96, and height with
        // point size only. Doubling the DPI therefore doubles every measured size, and the plan
        // must double too.
        CompactLayout.Plan At(int dpi) => CompactLayout.Build(UiLanguage.French,
            (text, points, bold) => new TextSize(text.Length * (int)points * dpi / 96, 2 * (int)points * dpi / 96), dpi);

        var plan = At(96);
        var large = At(192);

        string[] connectionRow = ["portLabel", "ports", "baudLabel", "bauds", "vhfLabel", "vhf", "uhfLabel", "uhf", "fm"];
        var connectionWidth = plan.Controls.Where(control => connectionRow.Contains(control.Name)).Sum(control => control.AllocatedWidth);
        // Nine controls in the connection row need eight gaps between them, plus padding on both
        // sides.
        Assert.InRange(plan.ClientWidth - 2 * CompactLayout.Pad, connectionWidth + 8 * CompactLayout.Gap, int.MaxValue);
        Assert.All(plan.Controls, control => Assert.InRange(control.AllocatedWidth, 0, plan.ClientWidth - 2 * CompactLayout.Pad));
        Assert.Equal(plan.ClientWidth + CompactLayout.ChromeWidth, plan.WindowWidth);
        Assert.Equal(2 * plan.ClientWidth, large.ClientWidth);
        Assert.Equal(2 * plan.ClientHeight, large.ClientHeight);
    }

    [Fact]
    public void Settings_load_defaults_for_a_missing_or_damaged_file_and_round_trip()
    {
        var path = Path.Combine(Path.GetTempPath(), "ft847-settings-" + Guid.NewGuid() + ".json");
        try
        {
            var missing = SettingsStore.Load(path);
            // Truncated JSON must give the same defaults as a missing file, without throwing.
            // Those defaults pass the timing check and need no snapping.
            File.WriteAllText(path, "{ \"Language\": ");
            var damaged = SettingsStore.Load(path);
            foreach (var defaults in new[] { missing, damaged })
            {
                Assert.Equal(("145.325000", "433.325000", 57600), (defaults.FrequencyA, defaults.FrequencyB, defaults.BaudHint));
                Assert.Null(OperatorSettings.TimingError(defaults));
                Assert.Empty(defaults.SnapToNearestPresets());
            }

            SettingsStore.Save(path, new OperatorSettings { Language = "Español", DwellMs = 500, PortHint = "/dev/ttyUSB0", VhfFavorites = ["144.800000"] });
            var loaded = SettingsStore.Load(path);

            Assert.Equal(("Español", 500, "/dev/ttyUSB0"), (loaded.Language, loaded.DwellMs, loaded.PortHint));
            Assert.Equal(["144.800000"], loaded.VhfFavorites);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void Second_instance_guard_is_refused_until_the_first_is_disposed()
    {
        var name = "Ft847Test" + Guid.NewGuid().ToString("N");
        // While the first guard holds the lock, a second guard with the same name is refused. Its
        // lock file sits directly in the temp directory.
        using (var first = new InstanceGuard(name))
        using (var second = new InstanceGuard(name))
        {
            Assert.True(first.HasExclusive);
            Assert.False(second.HasExclusive);
            Assert.Equal(Path.GetTempPath(), Path.GetDirectoryName(second.LockPath) + Path.DirectorySeparatorChar);
        }

        using var third = new InstanceGuard(name);
        Assert.True(third.HasExclusive);
        // Dispose frees the lock. The test then deletes the lock file itself.
        third.Dispose();
        File.Delete(third.LockPath);
    }
}
