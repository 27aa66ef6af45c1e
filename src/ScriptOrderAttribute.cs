/*
 * An attribute that stores the single integer order passed to its constructor.
 */
using System;

public class ScriptOrderAttribute : Attribute 
{
	public int order;
	public ScriptOrderAttribute ( int order ) 
	{
		this.order = order;
	}
}
