/*
 * Sets up an example web host that serves interactive server-rendered Razor components, registers
 * MudBlazor and the library's date and AniDB tag services as singletons, then maps App.
 */
using AwcHelper.BlazorShared.Service;
using AwcHelper.BlazorShared.Services;
using AwcHelper.Example.Components;
using MudBlazor.Services;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddMudServices();
builder.Services.AddSingleton<DateValuesService>();
builder.Services.AddSingleton<AniDbTagsService>();

var app = builder.Build();

app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

app.Run();
