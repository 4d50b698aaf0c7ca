/*
 * Holds an activation flag, a list of strings and a Hashtable, each exposed through a read-write
 * property; a new instance starts inactive, with both collections empty and non-null.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class AdsData {


    private List<string> priorityList;
    private Hashtable map;
    private Boolean actived;

    public AdsData() {
        this.actived = false;
        this.priorityList  = new List<string>();
        this.map = new Hashtable();
    }

      public List<string> PriorityList
    {
        get { return priorityList; }
        set { priorityList = value; }
    }


      public Boolean Actived
      {
          get { return actived; }
          set { actived = value; }
      }

      public Hashtable Map
      {
          get { return map; }
          set { map = value; }
      }

}
