CREATE TABLE Customers (Name TEXT, Region TEXT, AccountManager TEXT);
INSERT INTO Customers VALUES ('Acme Ltd', 'North', 'J. Smith');
CREATE TABLE Products (Code TEXT, Description TEXT, UnitPrice TEXT);
INSERT INTO Products VALUES ('P1', 'Widget', '2.50'), ('P2', 'Gadget', '7.25');
