using GardeNia.Schema;
using GardeNia.Schema.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using File = System.IO.File;

namespace GardeNia.Tests;

public class SchemaTests
{
    [Fact]
    public void UploadBody_CarriesTheFileAsEndpointsAddDocumentSerializesIt()
    {
        string file = Path.Combine(TestFolder.New(), "relevé mars.pdf");
        byte[] content = { 37, 80, 68, 70, 0, 255 };
        File.WriteAllBytes(file, content);
        File.SetLastWriteTime(file, new DateTime(2025, 2, 25, 13, 49, 12));

        string body = JsonConvert.SerializeObject(new[] { new DocumentToAddBodyWithoutAccounting(file, false) });

        var document = (JObject)Assert.Single(JArray.Parse(body));
        Assert.Equal("relevé mars", (string?)document["Title"]);
        Assert.Equal("20250225", (string?)document["Date"]);
        Assert.Equal(Environment.UserName, (string?)document["Author"]);
        Assert.False((bool?)document["TestOnlyIfExist"]);
        Assert.Equal("relevé mars.pdf", (string?)document["File"]?["Name"]);
        Assert.Equal(content, Convert.FromBase64String((string)document["File"]!["Content64Encoded"]!));
    }

    [Fact]
    public void HistoryRow_EscapesWhatTheServerSent_AndShowsSizeInKilobytes()
    {
        var entry = new HistoryEntry("13:49:12", "<b>rapport</b>.pdf", "26/02/2025", "Déposé", "Coffre & co",
            new[] { "Factures", "2025" }, 2048, "https://ged.example/#/files/1024');alert('x", "aWNvbg==", null, "Titre <i>déjà</i> utilisé");

        string tr = entry.ToHtmlTr();

        Assert.Contains("<span>&lt;b&gt;rapport&lt;/b&gt;.pdf</span>", tr);
        Assert.Contains("<span>Coffre &amp; co</span>", tr);
        Assert.Contains("Factures ,2025", tr);
        Assert.DoesNotContain("');alert('", tr);
        Assert.StartsWith("<tr onclick='postMessage(\"https:", tr);
        Assert.Contains("src='data:image/png;base64,aWNvbg=='", tr);
        Assert.Contains("<span>2</span>", tr);
        Assert.DoesNotContain("class='info'", tr);
        Assert.Contains("<span class='warning'><img class='ico' src='./assets/Warning.png'/>Titre &lt;i&gt;d&#233;j&#224;&lt;/i&gt; utilis&#233;</span>", tr);

        string small = new HistoryEntry("09:00:00", "a.txt", "", "Non chargé", "V3DOX123", Array.Empty<string>(), 100, "", "", "Info").ToHtmlTr();
        Assert.Contains("<span>1</span>", small);
        Assert.Contains("<span class='info'>", small);
    }
}
