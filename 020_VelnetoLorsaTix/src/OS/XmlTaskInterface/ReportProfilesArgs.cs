/*
 * Builds a list of Profile objects from a flat argument list in which each profile is described by
 * five arguments: value, text, readonly, default and profileid. They may come in any order; once
 * all five have been seen, the profile is added to Profiles and the flags are reset for the next
 * one. A logged ArgumentException is thrown for a name repeated within one profile, a readonly or
 * default value other than "true" or "false", or a profile left incomplete at the end.
 */
using System;
using System.Collections;

using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	public class ReportProfilesArgs
	{		
		public ReportProfilesArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}
		
		private void Parse(ArrayList a_arraylistArgs)
		{
			// An empty input list yields an empty Profiles list, not null.
			Profiles = new ArrayList();
			
			if (a_arraylistArgs == null) {
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}
			
			bool blArgumentValueFound = false;
			bool blArgumentTextFound = false;
			bool blArgumentReadonlyFound = false;
			bool blArgumentDefaultFound = false;
			bool blArgumentProfileidFound = false;
			
			Profile profile = new Profile();
			
			foreach (Argument argument in a_arraylistArgs) {
				// The null-value check runs before the name switch, unlike the per-name checks in
				// the sibling classes. As a result, even an unknown argument with a null value
				// fails the parse.
				if (argument.Value == null) {
					Log.WriteMessage("Missing argument value: "+argument.Name);
					throw new ArgumentException();
				}
				switch (argument.Name) {
					case "value":
						if (blArgumentValueFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						profile.Value = argument.Value;
						blArgumentValueFound = true;
						break;
					case "text":
						if (blArgumentTextFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						profile.Text = argument.Value;
						blArgumentTextFound = true;
						break;
					case "readonly":
						if (blArgumentReadonlyFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						// Only the exact lowercase strings are accepted, and a bad value throws
						// before the found flag is set.
						switch (argument.Value) {
							case "true":
								profile.ReadOnly = true;
								break;
							case "false":
								profile.ReadOnly = false;
								break;
							default:
								Log.WriteMessage("readonly must be true or false");
								throw new ArgumentException();
						}
						blArgumentReadonlyFound = true;
						break;
					case "default":
						if (blArgumentDefaultFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						
						switch (argument.Value) {
							case "true":
								profile.Default = true;
								break;
							case "false":
								profile.Default = false;
								break;
							default:
								Log.WriteMessage("default must be true or false");
								throw new ArgumentException();
						}
						blArgumentDefaultFound = true;
						break;
					case "profileid":
						if (blArgumentProfileidFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						profile.Id = argument.Value;
						blArgumentProfileidFound = true;
						break;
					default:
						Log.WriteDebugMessage("Unexpected argument: "+argument.Name);
						break;
				}
				
				// For example, the sequence value,text,readonly,default,profileid completes one
				// profile at the fifth argument. The next argument then fills a new Profile
				// object, so entries already in Profiles are not touched.
				if (blArgumentValueFound && blArgumentTextFound && blArgumentReadonlyFound && blArgumentDefaultFound && blArgumentProfileidFound) {
					Profiles.Add(profile);
					
					blArgumentValueFound = false;
					blArgumentTextFound = false;
					blArgumentReadonlyFound = false;
					blArgumentDefaultFound = false;
					blArgumentProfileidFound = false;
					
					profile = new Profile();
				}
			}

			// Any partial profile left over, such as a trailing value and text without the other
			// three, is rejected rather than dropped.
			if (blArgumentValueFound || blArgumentTextFound || blArgumentReadonlyFound || blArgumentDefaultFound || blArgumentProfileidFound) {
				Log.WriteMessage("Missing arguments");
				throw new ArgumentException();
			}
		}
		
		public ArrayList Profiles
		{
			get {
				return m_arraylistProfiles;
			}
			set {
				m_arraylistProfiles = value;
			}
		}
		
		private ArrayList m_arraylistProfiles;
	}
}
