/*
 * Ad request put together through a fluent Builder. Each Builder method records one option and
 * returns the builder so calls can be chained, and Build passes the collected values to the
 * private constructor. Nullable options stay null unless their setter was called.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public List<string> TestDevices { get; private set; }

        public List<string> Keywords { get; private set; }

        public System.DateTime? Birthday { get; private set; }

        public Gender? Gender { get; private set; }

        public bool? TagForChildDirectedTreatment { get; private set; }

        /// <summary>
        /// The request receives the same list objects that the builder holds, so adding to the
        /// builder after Build also changes this request's lists.
        /// </summary>
        private AdRequest(AdRequest.Builder builder)
        {
            this.TestDevices = builder.TestDevices;
            this.Keywords = builder.Keywords;
            this.Birthday = builder.Birthday;
            this.Gender = builder.Gender;
            this.TagForChildDirectedTreatment = builder.ChildDirectedTreatmentTag;
        }

        public class Builder
        {
            public List<string> TestDevices { get; private set; }

            public List<string> Keywords { get; private set; }

            public System.DateTime? Birthday { get; private set; }

            public Gender? Gender { get; private set; }

            public bool? ChildDirectedTreatmentTag { get; private set; }

            /// <summary>
            /// Both lists start empty so the Add methods can append straight away; the nullable
            /// options start unset.
            /// </summary>
            public Builder()
            {
                this.TestDevices = new List<string>();
                this.Keywords = new List<string>();
            }

            /// <summary>
            /// Appends without checking, so duplicate device ids or keywords are kept.
            /// </summary>
            public Builder AddTestDevice(string deviceId)
            {
                this.TestDevices.Add(deviceId);
                return this;
            }

            public Builder AddKeyword(string keyword)
            {
                this.Keywords.Add(keyword);
                return this;
            }

            public Builder SetBirthday(System.DateTime birthday)
            {
                this.Birthday = birthday;
                return this;
            }

            public Builder SetGender(GoogleMobileAds.Api.Gender gender)
            {
                this.Gender = gender;
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                this.ChildDirectedTreatmentTag = tagForChildDirectedTreatment;
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
            }
        }
    }
}
