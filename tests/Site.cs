/*
 * Helpers for the tests. Site holds one HttpClient for the running site and runs SQL straight
 * against its database. Form keeps the last page a GET or POST returned, reads its fields with
 * regular expressions, and posts them back as a browser would. Form.Open must come first. Each
 * Post then sends every scraped field, with the changes applied, to the same query string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MySql.Data.MySqlClient;

// The started site (./start) and its database, used as a browser and the larger program would.
static class Site
{
    /// <summary>
    /// Redirects are not followed, so a test sees the 302 Found and its Location after a save.
    /// SITE_URL overrides the local default address.
    /// </summary>
    public static readonly HttpClient Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false })
    { BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/") };

    public static object Sql(string sql, params object[] values)
    {
        using var conn = new MySqlConnection("Server=localhost;Database=pos_backoffice;User Id=posuser;Password=pospass;CharSet=utf8mb4");
        conn.Open();
        using var cmd = new MySqlCommand(sql, conn);
        for (int i = 0; i < values.Length; i++)
            cmd.Parameters.AddWithValue("@" + i, values[i]);
        return cmd.ExecuteScalar();
    }

    // Products 1 (price 1234.50) and 2 (no price), and the menu items "id,productId,picture" (picture "null": none).
    public static void Reset(params string[] items)
    {
        // Product 1 gets the price 1234.50 and product 2 gets no price row.
        Sql("DELETE FROM menuitem; DELETE FROM productprice; DELETE FROM products; " +
            "INSERT INTO products VALUES (1, 'P001', 'ข้าวผัด'), (2, 'P002', 'Green Tea'); INSERT INTO productprice VALUES (1, 1234.50)");
        // Each item "id,productId,picture" is split on commas, so a picture name cannot hold a
        // comma. The values follow the table's column order positionally. The picture "null"
        // becomes SQL NULL.
        foreach (var item in items.Select(i => i.Split(',')))
            Sql("INSERT INTO menuitem VALUES (@0, @1, 3, 4, 5, 'Name0', 'Desc0', 'Long0', @2, 'Name1', 'Desc1', 'Long1', " +
                "'Name2', 'Desc2', 'Long2', 9, NOW())", item[0], item[1], item[2] == "null" ? null : item[2]);
    }
}

// The page as a browser holds it: its last answer, and its fields to post back.
class Form
{
    /// <summary>
    /// Query is kept so that every Post goes back to the page it was opened with.
    /// </summary>
    public string Query, Html;
    public HttpResponseMessage Response;

    public static async Task<Form> Open(string query)
    {
        var form = new Form { Query = query };
        await form.Take(await Site.Http.GetAsync("MenuItemSetting/addMenuItem.aspx?" + query));
        return form;
    }

    async Task Take(HttpResponseMessage response)
    {
        Response = response;
        Html = await response.Content.ReadAsStringAsync();
    }

    public string Value(string name)
    {
        // One leading line break is skipped, which HTML drops from textarea content.
        var textarea = Regex.Match(Html, "<textarea [^>]*name=\"" + name + "\"[^>]*>\r?\n?(.*?)</textarea>", RegexOptions.Singleline);
        if (textarea.Success)
            return WebUtility.HtmlDecode(textarea.Groups[1].Value);
        var options = Options(name);
        // The selected option wins, otherwise the first, as a browser submits a select.
        if (options.Count > 0)
            return options.Where(o => o.Selected).DefaultIfEmpty(options[0]).First().Value;
        // Gives "" when no input has the name or it has no value attribute.
        var input = Regex.Match(Html, "<input [^>]*name=\"" + name + "\"[^>]*>").Value;
        return WebUtility.HtmlDecode(Regex.Match(input, "value=\"(.*?)\"").Groups[1].Value);
    }

    public List<(string Value, string Text, bool Selected)> Options(string name)
    {
        // Both patterns need the exact attribute order the page writes: name right after "<select
        // ", and selected before value.
        var select = Regex.Match(Html, "<select name=\"" + name + "\".*?</select>", RegexOptions.Singleline).Value;
        return Regex.Matches(select, "<option (selected=\"selected\" )?value=\"(.*?)\">(.*?)</option>")
            .Select(m => (m.Groups[2].Value, WebUtility.HtmlDecode(m.Groups[3].Value), m.Groups[1].Success)).ToList();
    }

    /// <summary>
    /// Gives the raw, undecoded HTML up to the first closing span or div, so a nested span ends the
    /// match early.
    /// </summary>
    public string Inner(string id) => Regex.Match(Html, "id=\"" + id + "\"[^>]*>(.*?)</(span|div)>").Groups[1].Value;

    // Post the form back as a browser does: every field as it stands or as changed, and the chosen file.
    public async Task Post(Dictionary<string, string> changes, string fileName = "", byte[] file = null)
    {
        // Submit, reset and file inputs are left out, so only a button named in changes is sent,
        // as a browser sends only the clicked button. Duplicate field names make ToDictionary
        // throw.
        var fields = Regex.Matches(Html, "<(?:input|textarea|select) [^>]*name=\"(.*?)\"[^>]*>")
            .Where(m => !Regex.IsMatch(m.Value, "type=\"(submit|reset|file)\"")).Select(m => m.Groups[1].Value)
            .ToDictionary(name => name, Value);
        var content = new MultipartFormDataContent();
        foreach (var field in changes)
            fields[field.Key] = field.Value;
        foreach (var field in fields)
            content.Add(new StringContent(field.Value), field.Key);
        // The file part is always sent, empty and with an empty name when no file is given.
        var upload = new ByteArrayContent(file ?? new byte[0]);
        upload.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
        { Name = "\"txtImageLink1\"", FileName = "\"" + fileName + "\"" };
        content.Add(upload);
        // Take replaces Html, so the next Post starts from the page this one returned.
        await Take(await Site.Http.PostAsync("MenuItemSetting/addMenuItem.aspx?" + Query, content));
    }
}
