using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace TeldaVik.Qualatia.Api.Model
{
    public class BindableMessagesList
    {

        BindingList<QualatiaMessage> _list;

        public BindingList<QualatiaMessage> Data
        {
            get { return _list; }
        }

        public BindableMessagesList()
        {
            _list = new BindingList<QualatiaMessage>();
            _list.AllowRemove = false;
            _list.AllowNew = false;
            _list.AllowEdit = true;
        }


        public void add(QualatiaMessage itm)
        {
            _list.Add(itm);
        }
        public void addRange(List<QualatiaMessage> lst)
        {
            foreach (QualatiaMessage s in lst)
            {
                _list.Add(s);
            }
        }

        public void mockupList()
        {
            Random rand = new Random();
            for (int j = 20, i = 1; i < j; i++)
            {
                QualatiaMessage msg = new QualatiaMessage();
                msg.senderName = "Eltern";
                msg.subject = "subject";
                msg.messageText = "text";

                _list.Add(msg);
            }

        }









    }
}
