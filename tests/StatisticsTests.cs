/*
 * Runs the whole web app against a fresh SQLite file per test and checks it only through HTTP.
 * Each test points the Statistics connection string at its own temp file, deleted on dispose. Seed
 * adds app k1 and sends three pixel hits, two from client c1 and one from c2 given by header, and
 * later asserts count their records.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

public class StatisticsTests : IDisposable
{
    private readonly string DbFile = Path.GetTempFileName();
    private readonly WebApplicationFactory<Program> Factory = new();
    private readonly HttpClient Client;

    public StatisticsTests() => Client = Factory.WithWebHostBuilder(b => b.UseSetting("ConnectionStrings:Statistics", $"Data Source={DbFile}")).CreateClient();

    public void Dispose()
    {
        Factory.Dispose();
        File.Delete(DbFile);
    }

    /// <summary>
    /// Every hit must answer with a GIF, even those the app is expected to drop.
    /// </summary>
    private async Task Hit(string query, string header = "User-Agent", string value = "ua1")
    {
        var request = new HttpRequestMessage(HttpMethod.Get, "/statistics/a.gif?" + query);
        request.Headers.Add(header, value);
        var response = await Client.SendAsync(request);
        Assert.Equal("image/gif", response.Content.Headers.ContentType.MediaType);
    }

    private async Task Seed()
    {
        await Client.PostAsJsonAsync("/api/SmApp/Add", new { key = "k1", name = "Demo" });
        await Hit("k=k1&cn=c1&chn=web&ac=click&p=%2Fhome");
        await Hit("k=k1&cn=c1&ac=view&p=%2Fa", "User-Agent", "ua2");
        await Hit("k=k1&ac=view&p=%2Fa", "Mk-Request-Client-Id", "c2");
    }

    /// <summary>
    /// Passes today's date so reports read the records just written, not yesterday's.
    /// </summary>
    private Task Report(string action) => Client.PostAsync($"/StatisticsTest/{action}?date={DateTime.Today:yyyy-MM-dd}", null);

    private async Task<IEnumerable<string>> Rows(string controller, params string[] names)
    {
        var rows = await Client.GetFromJsonAsync<JsonElement[]>($"/api/{controller}/Page");
        // Joins the named properties of each row with a bar; a JSON null prints empty, as in
        // "c2|".
        return rows.Select(r => string.Join("|", names.Select(n => r.GetProperty(n).ToString())));
    }

    [Fact]
    public async Task PixelRecordsEventsAndClientsAndDropsUnattributableHits()
    {
        await Seed();
        // Unknown app key, empty event name and missing path each leave no record, client or
        // event, as the asserts below show.
        await Hit("k=unknown&cn=c3&ac=view&p=%2Fa");
        await Hit("k=k1&cn=c3&ac=&p=%2Fa");
        await Hit("k=k1&cn=c3&ac=view");
        var appId = (await Rows("SmApp", "id")).Single();
        Assert.Equal([$"{appId}|web|click|c1|/home", $"{appId}||view|c1|/a", $"{appId}||view|c2|/a"], await Rows("SmEventRecord", "appId", "channelKey", "eventName", "clientNo", "path"));
        Assert.Equal(["c1|ua1", "c2|"], await Rows("SmClient", "clientNo", "userAgent"));
        Assert.Equal(["click", "view"], await Rows("SmEvent", "name"));
        // Raises the thread minimum so the 50 hits really overlap; nine client and event names
        // arrive at once, and the check asserts none was stored twice.
        ThreadPool.SetMinThreads(50, 50);
        Parallel.For(0, 50, i => Hit($"k=k1&cn=n{i % 9}&ac=n{i % 9}&p=%2Fa").Wait());
        foreach (var rows in new[] { await Rows("SmClient", "clientNo"), await Rows("SmEvent", "name") }) Assert.Equal(rows.Distinct(), rows);
    }

    [Fact]
    public async Task AddThenPageReturnsOnePage()
    {
        foreach (var key in new[] { "a", "b", "c" }) await Client.PostAsJsonAsync("/api/SmChannel/Add", new { appId = 1, key, name = key });
        // Page 2 of size 2 skips the first two channels, leaving only c.
        var page = await Client.GetFromJsonAsync<JsonElement[]>("/api/SmChannel/Page?pageIndex=2&pageSize=2");
        Assert.Equal("c", Assert.Single(page).GetProperty("key").GetString());
    }

    [Fact]
    public async Task AccessReportsCountPathsByDayAndHourAndRebuildOnOverwrite()
    {
        await Seed();
        await Report("CreateAccessRecordReportToHour");
        await Report("CreateAccessRecordTest");
        await Hit("k=k1&cn=c3&ac=view&p=%2Fa");
        // After c3's hit this run rebuilds the daily rows, so /a rises to 3 and 3, while the
        // hourly rows, not rebuilt, still show 2.
        await Report("CreateAccessRecordTest");
        var hour = DateTime.Now.Hour;
        Assert.Equal([$"/home|{hour}|1|1", $"/a|{hour}|2|2", "/home||1|1", "/a||3|3"], await Rows("SmEverydayAccess", "path", "hour", "pv", "uv"));
    }

    [Fact]
    public async Task EventReportCountsEventsAndKeepsRowsWithoutOverwrite()
    {
        await Seed();
        await Report("CreateEventRecordReportTest");
        await Hit("k=k1&cn=c3&ac=view&p=%2Fa");
        // Without overwrite the second run keeps the first rows, so view stays at 2 despite c3's
        // hit.
        await Report("CreateEventRecordReportTest");
        Assert.Equal(["click|1|1", "view|2|2"], await Rows("SmEverydayEvent", "eventName", "count", "uv"));
    }

    [Fact]
    public async Task ClientReportCountsActiveAndNewClients()
    {
        await Seed();
        await Report("CreateClientReport");
        // c1 and c2 were both created today and both have records, so new and active are 2.
        Assert.Equal(["2|2"], await Rows("StatisticsEverydayClient", "newCount", "activeCount"));
    }
}
