// Stand-in for the company's mobile API, sign-in server and maps calls: entry point.
// dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
Galdetec.StandIn.StandInServer.Build(args).Run();
