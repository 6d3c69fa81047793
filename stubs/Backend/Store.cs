// The backend stand-in's store: what the servers keep (participants, tokens, points, messages...),
// saved to a JSON file after each change, and the seed data read from data/.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace TalroNor.Backend;

public class Store
{
    private string _file;
    public string DataDir;
    public List<string> Outbox { get; set; } = new();

    public static Store Load(string file, string dataDir)
    {
        var store = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
        store._file = file;
        store.DataDir = dataDir;
        return store;
    }

    public void Save()
    {
        if (_file == null) return;
        lock (this) File.WriteAllText(_file, JsonSerializer.Serialize(this));
    }

    /// <summary>A seed file of data/ as JSON.</summary>
    public JsonNode Seed(string name) => JsonNode.Parse(File.ReadAllText(Path.Combine(DataDir, name)));

    /// <summary>Codes and links the server would send by SMS or e-mail.</summary>
    public void Send(string to, string text)
    {
        lock (this) Outbox.Add($"{DateTime.Now:HH:mm:ss} to {to}: {text}");
        Save();
    }
}
