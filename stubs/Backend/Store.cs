// The backend stand-in's store: what the servers keep (participants, tokens, points, messages...),
// saved to a JSON file after each change, and the seed data read from data/. Each area of
// endpoints adds what it keeps to Store and Participant in its own file (partial classes).
using System.Text.Json;
using System.Text.Json.Nodes;

namespace TalroNor.Backend;

public partial class Participant
{
    public long PaxId { get; set; }
    public string ControlNum { get; set; }
    public string Email { get; set; }
    public string Password { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
}

public partial class Store
{
    private string _file;
    public string DataDir;
    public List<string> Outbox { get; set; } = new();
    public List<Participant> Participants { get; set; } = new();
    /// <summary>Session tokens and the participant each signs in.</summary>
    public Dictionary<string, long> Tokens { get; set; } = new();
    public long LastId { get; set; } = 2500000;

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
        lock (this) Outbox.Add($"to {to}: {text}");
        Save();
    }

    public Participant ByToken(string token)
    {
        lock (this) return token != null && Tokens.TryGetValue(token, out var id) ? ById(id) : null;
    }

    public Participant ById(long? id)
    {
        lock (this) return Participants.FirstOrDefault(p => p.PaxId == id);
    }

    public Participant ByEmail(string email)
    {
        lock (this) return Participants.FirstOrDefault(p => string.Equals(p.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>Starts a session for the participant and returns its token.</summary>
    public string NewToken(Participant participant)
    {
        var token = Guid.NewGuid().ToString("N");
        lock (this) Tokens[token] = participant.PaxId;
        Save();
        return token;
    }
}
