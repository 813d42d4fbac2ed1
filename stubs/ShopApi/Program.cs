// Starts the stand-in shop server: dotnet run --project stubs/ShopApi -- [port | --urls URL] [--seed FILE] [--token-minutes N]
using System;
using Microsoft.Extensions.Hosting;

var app = ShopApi.ShopApiServer.Build(args);
app.Start();
Console.WriteLine("Shop API stand-in on " + string.Join(", ", app.Urls) + " (SHOP_API_URL=<url>/api, MAPS_API_URL=<url>/maps)");
app.WaitForShutdown();
