using System;

namespace SelreNex.Entities
{
    /// <summary>
    /// One scheduled sync job. The runtime type of TaskData depends on ModuleName, and LastRun is
    /// nullable, so callers must handle a task with no recorded run.
    /// </summary>
    public class AutoSyncTask
    {
        /// <summary>
        /// Database ID of the Task
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Name of the task
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Indicates if the task is recurring
        /// </summary>
        public bool Recurring { get; set; }
        /// <summary>
        /// Indicates if the Task is System or user executed
        /// </summary>
        public bool SystemTask { get; set; }
        /// <summary>
        /// The date the task ran the last time.
        /// </summary>
        public DateTime? LastRun { get; set; }
        /// <summary>
        /// Indicates if the task is active
        /// </summary>
        public bool Active { get; set; }
        /// <summary>
        /// The status as a string.
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// The module which holds the null safe execute function.
        /// </summary>
        public string ModuleName {  get; set; }
        /// <summary>
        /// Data of the Task, based on the module type.
        /// </summary>
        public object TaskData { get; set; }
    }
}
