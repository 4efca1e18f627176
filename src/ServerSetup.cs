/*
 * Holds the lobby version and REST base address; the static constructor builds the address with
 * LobbyVersion inside it.
 */
using UnityEngine;

public static class ServerSetup
{
	internal static string LobbyVersion;
	internal static string LobbyServerAddress;

	static ServerSetup()
	{
		LobbyVersion = "1";
		LobbyServerAddress = "http://lobby.game.example/adlobby" + LobbyVersion + "/rest/";
	}

	public static readonly string LobbyServersUrl = string.Empty;
}
