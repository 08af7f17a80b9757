/*
 * Holds messages in a BindingList for data binding. The binding allows editing items but not
 * adding or removing rows, while add and addRange still insert from code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace TeldaVik.Qualatia.Api.Model
{
    public class BindableMessagesList
    {

        BindingList<JpmMessage> _list;

        public BindingList<JpmMessage> Data
        {
            get { return _list; }
        }

        public BindableMessagesList()
        {
            _list = new BindingList<JpmMessage>();
            _list.AllowRemove = false;
            _list.AllowNew = false;
            _list.AllowEdit = true;
        }


        public void add(JpmMessage itm)
        {
            _list.Add(itm);
        }
        public void addRange(List<JpmMessage> lst)
        {
            foreach (JpmMessage s in lst)
            {
                _list.Add(s);
            }
        }

        /// <summary>
        /// Adds 19 identical sample messages, as i runs from 1 to 19.
        /// </summary>
        public void mockupList()
        {
            Random rand = new Random();
            for (int j = 20, i = 1; i < j; i++)
            {
                JpmMessage msg = new JpmMessage();
                msg.senderName = "Eltern";
                msg.subject = "subject";
                msg.messageText = "text";

                _list.Add(msg);
            }

        }









    }
}
