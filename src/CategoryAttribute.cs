/*
 * Class-only attribute that tags a type with a path string and a priority; the priority defaults
 * to 1000 when omitted.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class)]
public class CategoryAttribute : Attribute
{
	public string path;
	public int priority;

	public CategoryAttribute(string path, int priority)
	{
		this.path = path;
		this.priority = priority;
	}

	public CategoryAttribute(string path)
		: this(path, 1000)
	{
		// NOP
	}
}
