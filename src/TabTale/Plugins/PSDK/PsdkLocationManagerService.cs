/*
 * Defines the app resume-state enum and a location service contract that sets up, checks readiness
 * and shows content by location string.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
	public enum AppLifeCycleResumeState
	{
		RESUME,
		NEW_SESSION,
		RESTART_APP
	}
	public interface IPsdkLocationManagerService : IPsdkService
	{
		bool Setup();
		bool Show(string location);
		bool IsLocationReady(string location);
		IPsdkLocationManagerService GetImplementation();
	}
}
