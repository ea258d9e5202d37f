// Stand-in for the app's web service, which can't be had here: getAllPieces, getPiece/{id},
// getPageNumber/{source} and the page images, all read from the data folder given at the start
// (pieces.json, an array of pieces in the model's field names, and the page images at the path
// of each piece's source URL, as 1.jpg, 2.jpg, ...). Anything it doesn't hold is 404. Loopback
// only. Usage: ZenbevanService DATA_FOLDER [URL]; the URL defaults to http://127.0.0.1:5080.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;

public static class ZenbevanService
{
    public static void Main(string[] args)
    {
        Create(args[0], args.Length > 1 ? args[1] : "http://127.0.0.1:5080").Run();
    }

    public static WebApplication Create(string dataFolder, string url)
    {
        dataFolder = Path.GetFullPath(dataFolder);
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls(url);
        var app = builder.Build();

        JsonArray Pieces() => JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "pieces.json"))).AsArray();

        app.MapGet("/api/zenbevan/getAllPieces", () => Results.Text(Pieces().ToJsonString(), "application/json"));
        app.MapGet("/api/zenbevan/getPiece/{id:int}", (int id) =>
        {
            JsonNode piece = Pieces().FirstOrDefault(p => (int)p["id"] == id);
            return piece == null ? Results.NotFound() : Results.Text(piece.ToJsonString(), "application/json");
        });
        app.MapGet("/api/zenbevan/getPageNumber/{**source}", (string source) =>
        {
            string folder = Path.Combine(dataFolder, new Uri(source).AbsolutePath.Trim('/'));
            int pages = 0;
            while (File.Exists(Path.Combine(folder, (pages + 1) + ".jpg")))
                pages++;
            return pages == 0 ? Results.NotFound() : Results.Text(pages.ToString());
        });
        app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(dataFolder) });
        return app;
    }
}
