// Stand-in for the three card-exchange web APIs BlitzCards imports from (Quizlet 2.0, FlashcardExchange v1 and
// CoboCards REST), which no longer exist. It serves the card sets of cardsets.json in each service's shape, on the
// paths and query parameters the program's managers use: a search matches the query against the sets' titles and
// terms (best match first; nothing found answers 404); a set's cards are returned by its id.
// Start: dotnet run --project stubs/CardServices [-- http://127.0.0.1:5080]; then point App.config's QuizletApi,
// FlashcardExchangeApi and CoboCardsApi at http://127.0.0.1:5080/quizlet/2.0/, .../flashcardexchange/v1/ and
// .../cobocards/services/api/rest/.
using System.Text.Json;
using System.Xml.Linq;

var sets = JsonSerializer.Deserialize<List<CardSet>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "cardsets.json")),
    new JsonSerializerOptions { PropertyNameCaseInsensitive = true })!;

bool Has(string text, string? q) => text.Contains(q ?? "", StringComparison.OrdinalIgnoreCase);
int Score(CardSet s, string? q) => (Has(s.Title, q) ? 1 : 0) + s.Cards.Count(c => Has(c[0], q) || Has(c[1], q));
List<(CardSet Set, int Score)> Search(string? q) =>
    sets.Select(s => (s, Score(s, q))).Where(r => r.Item2 > 0).OrderByDescending(r => r.Item2).ToList();
// A search that finds nothing answers 404, which the managers report as "nothing was found".
IResult Answer<T>(IEnumerable<T> found, Func<List<T>, IResult> answer) => found.ToList() is { Count: > 0 } list ? answer(list) : Results.NotFound();
CardSet? Find(string? id) => sets.FirstOrDefault(s => s.Id.ToString() == id);

var app = WebApplication.Create();

app.MapGet("/quizlet/2.0/search/sets", (string? q, int? per_page) => Answer(Search(q).Take(per_page ?? 50).Select(r => r.Set), found =>
    Results.Json(new { total_results = found.Count, sets = found.Select(s => new { id = s.Id, title = s.Title, created_by = s.Author,
        term_count = s.Cards.Length, created_date = s.Created, modified_date = s.Modified }) })));
app.MapGet("/quizlet/2.0/sets/{id}", (string id) => Find(id) is CardSet s
    ? Results.Json(new { id = s.Id, title = s.Title, created_by = s.Author, term_count = s.Cards.Length,
        terms = s.Cards.Select((c, i) => new { id = s.Id * 100 + i, term = c[0], definition = c[1] }) }) : Results.NotFound());

app.MapGet("/flashcardexchange/v1/search", (string? q) => Answer(Search(q).Select(r => r.Set), found => Results.Json(new { response_type = "ok",
    results = new { sets = found.Select(s => new { card_set_id = s.Id, title = s.Title, user_login = s.Author, flashcard_count = s.Cards.Length }) } })));
app.MapGet("/flashcardexchange/v1/get_card_set", (string? card_set_id) => Find(card_set_id) is CardSet s
    ? Results.Json(new { response_type = "ok", results = new { card_set_id = s.Id, title = s.Title,
        flashcards = s.Cards.Select(c => new { question = c[0], answer = c[1] }) } }) : Results.NotFound());

app.MapGet("/cobocards/services/api/rest/", (string? method, string? text, string? set_id) =>
{
    IResult Xml(XElement body) => Results.Content(new XElement("rsp", new XAttribute("stat", "ok"), body).ToString(), "text/xml");
    if (method == "cc.pool.search")
        return Answer(Search(text), found => Xml(new XElement("cardsets", found.Select(r => new XElement("set", new XAttribute("id", r.Set.Id),
            new XAttribute("title", r.Set.Title), new XAttribute("owner", r.Set.Author), new XAttribute("cards", r.Set.Cards.Length),
            new XAttribute("relevance", r.Score))))));
    if (method == "cc.pool.getCards" && Find(set_id) is CardSet s)
        return Xml(new XElement("cards", s.Cards.Select((c, i) => new XElement("card",
            new XAttribute("id", s.Id * 100 + i), new XAttribute("title", c[0]), new XAttribute("content", c[1])))));
    return Results.NotFound();
});

app.Run(args.Length > 0 ? args[0] : "http://127.0.0.1:5080");

record CardSet(int Id, string Title, string Author, long Created, long Modified, string[][] Cards);
