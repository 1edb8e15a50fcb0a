// Stand-in for the server that the picker page and its files come from: the page lists the files of --media DIR,
// read at each request; the files are served under /media/ on the plain http address.
using System.Text.Json;

var app = WebApplication.Create(args);
string media = app.Configuration["media"]!;

string Type(string name) => Path.GetExtension(name).ToLowerInvariant() switch
{
    ".png" or ".jpg" or ".jpeg" or ".gif" or ".bmp" => "image",
    ".mp4" or ".mov" or ".wmv" or ".avi" => "video",
    _ => "file",
};

app.MapGet("/plugin/app/", () =>
{
    string http = app.Urls.First(u => u.StartsWith("http:"));
    var items = Directory.GetFiles(media).Select(Path.GetFileName).Order().Select(name => new
    {
        url = http + "/media/" + Uri.EscapeDataString(name!),
        type = Type(name!),
        description = name,
        alt = Path.GetFileNameWithoutExtension(name),
    });
    return Results.Content($$"""
        <!DOCTYPE html>
        <title>Picker</title>
        <input id="url" size="100"> <button id="openurl" onclick="picker.hidden = false">Pick</button>
        <div id="picker" hidden><button id="insert">Insert</button></div>
        <script>
        for (const item of {{JsonSerializer.Serialize(items)}}) {
            const label = document.createElement('label');
            label.innerHTML = '<input type="checkbox">';
            label.append(item.description, document.createElement('br'));
            label.firstChild.item = item;
            insert.before(label);
        }
        insert.onclick = () => {
            const picked = [...picker.querySelectorAll(':checked')].map(box => box.item);
            url.value = JSON.stringify(picked.length == 1 ? picked[0] : picked);
        };
        </script>
        """, "text/html");
});

app.MapGet("/media/{name}", (string name) => Results.File(Path.Combine(media, name)));

app.Run();
