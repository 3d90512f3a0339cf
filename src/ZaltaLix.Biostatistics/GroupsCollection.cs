using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZaltaLix.Biostatistics
   {
   /// <summary>
   /// Collection of Groups compared together 
   /// </summary>
   public class GroupsCollection : IEnumerable
      {
      /// <summary>
      /// array of comparands, the groups
      /// </summary>
      protected Group[] groupsArray;
      /// <summary>
      /// Pools every value from every group so the totals need no pass over the groups; duplicates
      /// are kept.
      /// </summary>
      private Group elementsGroup;

      /// <summary>
      /// empty collection 
      /// </summary>
      public GroupsCollection()
         {
         // Created before any group exists, so an empty collection reports zero-based totals
         // without a null check.
         elementsGroup = new Group((short) 0);
         }

      /// <summary>
      /// new collection from list
      /// </summary>
      /// <param name="lstGroups">list of groups</param>
      public GroupsCollection(List<Group> lstGroups)
         : this() // default construction
         {
         if (lstGroups == null)
            throw new BiostatisticsException("groups parameter in constructor for GroupsCollection is null.");
         // Copies the list into the array, so later changes to the caller's list do not reach this
         // collection.
         groupsArray = lstGroups.ToArray();
         foreach (Group g in lstGroups)
            elementsGroup.AddRange(g.ToArray());
         }

      /// <summary>
      /// add a single group
      /// </summary>
      virtual public void Add(Group group)
         {
         if (group == null)
            throw new BiostatisticsException("group parameter in Add method of GroupsCollection is null.");
         // groupsArray stays null until the first group is added, so it is rebuilt through a list
         // and each Add allocates a new array.
         List<Group> lstGroups = new List<Group>();
         if (groupsArray != null)
            lstGroups = groupsArray.ToList();
         lstGroups.Add(group);
         groupsArray = lstGroups.ToArray();
         // The pooled group must grow together with groupsArray or nTotal, MeanTotal and SumTotal
         // would disagree with the groups.
         elementsGroup.AddRange(group.ToArray());
         }

      /// <summary>
      /// add a range of groups from list 
      /// </summary>
      virtual public void AddRange(List<Group> groups)
         {
         if (groups == null)
            throw new BiostatisticsException("groups parameter in AddRange method of GroupsCollection is null.");
         // Starts an empty array so ToList has something to copy on a first AddRange.
         if (groupsArray == null)
            groupsArray = new Group[0];
         List<Group> lstGroups = groupsArray.ToList();
         lstGroups.AddRange(groups);
         groupsArray = lstGroups.ToArray();
         foreach (Group g in groups)
            elementsGroup.AddRange(g.ToArray());
         }

      /// <summary>
      /// An enumerator loops over the groups, not their elements!
      /// </summary>
      /// <returns>System.Collections.IEnumerator</returns>
      public IEnumerator GetEnumerator()
         {
         // An empty collection has no array yet and enumerates no groups.
         return (groupsArray ?? new Group[0]).GetEnumerator();
         }

      /// <summary>
      /// number of groups in collection
      /// </summary>
      public int k()
         {
         if (groupsArray == null)
            return 0;
         return groupsArray.Length;
         }

      /// <summary>
      /// total sample size
      /// </summary>
      public int nTotal()
         {
         // Counts pooled values, not groups; k gives the group count.
         return elementsGroup.n();
         }

      public decimal MeanTotal()
         {
         return elementsGroup.Mean();
         }

      public decimal SumTotal()
         {
         return elementsGroup.Sum();
         }

      /// <summary>
      /// look up group from array 
      /// </summary>
      /// <param name="index">index</param>
      /// <returns>Group</returns>
      public Group this[int index]
         {
         // a means for a caller to access a group
         get
            {
            // This read only turns a bad index into a BiostatisticsException that wraps the
            // original exception.
            try
               {
               Group g = groupsArray[index];
               }
            catch (Exception x)
               {
               throw new BiostatisticsException(x.Source + ": " + x.Message, x);
               }
            return groupsArray[index];
            }
         // a means for a caller to mutate the collection
         set
            {
            try
               {
               groupsArray[index] = value;
               }
            catch (Exception x)
               {
               throw new BiostatisticsException(x.Source + ": " + x.Message, x);
               }
            // Replacing a group would leave its old values in the pooled group, so the pool is
            // rebuilt from scratch. Null slots are skipped.
            elementsGroup = new Group((short) 0);
            foreach (Group g in groupsArray)
               if (g != null)
                  elementsGroup.AddRange(g.ToArray());
            }

         }
      }
   }
