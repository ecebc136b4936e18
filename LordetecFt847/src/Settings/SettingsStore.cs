using System.Text.Json;

namespace Lordetec.Ft847.Settings;

/// <summary>
/// settings.json: the operator settings as JSON. A file that is missing or cannot be read gives
/// the defaults of a new <see cref="OperatorSettings"/>.
/// </summary>
public static class SettingsStore
{
    private static readonly JsonSerializerOptions Options = new() { WriteIndented = true };

    public static OperatorSettings Load(string path)
    {
        try
        {
            return JsonSerializer.Deserialize<OperatorSettings>(File.ReadAllText(path), Options) ?? new OperatorSettings();
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or JsonException)
        {
            return new OperatorSettings();
        }
    }

    public static void Save(string path, OperatorSettings settings) =>
        File.WriteAllText(path, JsonSerializer.Serialize(settings, Options));
}
