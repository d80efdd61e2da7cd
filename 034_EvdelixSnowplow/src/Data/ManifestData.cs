/*
 * Declares two enums: kinds of folder entry (all, directory, file) and parts of a registry item.
 */
using System;

using Evdelix.Snowplow.Data;
using Evdelix.Snowplow;
using Evdelix.Snowplow.Exceptions;

namespace Evdelix.Snowplow.Data
{
	public enum FolderType
	{
		All,
		Dir,
		File
	}

	public enum RegType
	{
		Key,
		Name,
		Value,
		Type
	}
}
