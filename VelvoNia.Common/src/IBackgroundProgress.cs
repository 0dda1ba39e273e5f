/*
 * Extends IProgress with a parameterless OnStep event that subscribers can attach to.
 */
using System;

namespace VelvoNia.Common
{
	public interface IBackgroundProgress : IProgress
	{
		event Action OnStep;
	}
}
