/*
 * Stands in for the maker's REST back end (the "Calvinix"/ecosystem API) that the Barracuda and Teldabex apps reach
 * through 015 RestCommunicator and the 017 managers. It serves each call the apps make (accounts, options, support
 * zones, favorites and their sharing, notifications, diagnostics reports, data collection, user feedback, version
 * check) from memory, answering with 017's own DTOs. The e-mails the real back end would send (confirmation code,
 * new password, e-mail change link) are printed on this console instead.
 *
 * dotnet run --project stubs/EcosystemServer [-- --urls http://127.0.0.1:5080] [--Admins=a@b.c] [--LatestAppVersion=1.2.3]
 * The apps find it through QUAVOVIK_API_URL=http://127.0.0.1:5080
 */
EcosystemServer.ServerApp.Create(args).Run();
