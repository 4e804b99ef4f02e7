/*
 * Holds one job search reply. Init unwraps the jobs read from the service into the public Jobs
 * list, as CompanySearchResult does with its companies; Append adds a later page's jobs.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public sealed class JobSearchResult : SearchResult<JobSearchResult>
    {
        private JobCollection _Jobs;

        public override uint? Total
        {
            get
            {
                return _jobs != null ? _jobs.Total : (uint?)null;
            }
        }

        [DataMember(Name = "jobs", IsRequired = false)]
        internal LinkedinValues<JobCollection> _jobs { get; set; }

        public JobCollection Jobs
        {
            get
            {
                return _Jobs;
            }
        }

        protected override void Init()
        {
            base.Init();
            _Jobs = _Jobs ?? new JobCollection();
            if (_jobs != null && _jobs.Values != null)
            {
                _Jobs.AddRange(_jobs.Values);
            }
            _Jobs.Parent = this;
        }

        public override void Append(JobSearchResult value)
        {
            _jobs = value._jobs;
            Init();
        }

        public override void Clear()
        {
            if (_Jobs != null)
            {
                _Jobs.Clear();
            }
        }
    }
}
