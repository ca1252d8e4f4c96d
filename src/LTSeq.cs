/*
 * Holds the state of a chained tween sequence. init clears the previous link, the tween and the
 * accumulated delay, stores the id and counter, and makes the sequence its own current element.
 */
using UnityEngine;

public class LTSeq {
	public LTSeq previous;
	public LTSeq current;
	public LTDescr tween;

    public float totalDelay;
    public float timeScale;
    private int debugIter = 0;
	public uint counter;
    public bool toggle = false;
    private uint _id;
	
	public void reset(){
        previous = null;
		this.tween = null;
		totalDelay = 0.0f;
	}
	
	public void init( uint id,uint global_counter ){
		this.reset();
		this._id = id;
		this.counter = global_counter;

        current = this;
	}

}
